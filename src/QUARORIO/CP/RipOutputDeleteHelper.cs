/*
 * Cleans the rip output folder while keeping the ripped image files that jobs in the system
 * database still reference. DeleteRipTempFolder reads the job list, each job's image IDs and each
 * image's frame XML, and collects the FilePathName paths into _filesToRetainOnFSystem.
 * DeleteRipTempFolderIntern then validates the configured output folder, writes it back to
 * settings, and calls DeleteInFolder on the normalizer output folder and the rip output folder.
 * CheckFolderPath and CheckTempFolderEnd limit deletion to folders whose path ends in
 * QUARORIO_Temp, falling back to GetDefaultTempPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.CPTypes.Rip;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP
{
    class RipOutputDeleteHelper
    {
        #region members

        private ICPSystem _cpSystem;

        /// <summary>
        /// Full paths of the files to keep; entries are only ever added, so they persist across
        /// calls on the same instance.
        /// </summary>
        private List<FileInfo> _filesToRetainOnFSystem = new List<FileInfo>();

        #endregion

        public RipOutputDeleteHelper(ICPSystem cpSystem)
        {
            this._cpSystem = cpSystem;
        }

        /// <summary>
        /// return temp path. QUARORIO_Temp (ends with "\"), null if it can't be created
        /// </summary>
        /// <param name="baseDir">QUARORIO base directory</param>
        /// <returns></returns>
        public static string GetDefaultTempPath(string baseDir)
        {
            string tempPath = string.Empty;

            // baseDir is joined without adding a separator, so it needs a trailing backslash:
            // C:\Q\ gives C:\Q\QUARORIO_Temp\.
            tempPath = baseDir + "QUARORIO_Temp\\";
            // An existing folder is returned as is; otherwise a failed CreateDirectory turns the
            // result into null, which callers must handle.
            if (!Directory.Exists(tempPath))
            {
                try
                {
                    Directory.CreateDirectory(tempPath);
                }
                catch
                {
                    tempPath = null;
                }
            }
            return tempPath;
        }

        public void DeleteRipTempFolder()
        {
            String jobList = String.Empty;
            // If the job list query fails, nothing is deleted at all.
            if (this._cpSystem.SystemDB.DBGUI.GetJobList(String.Empty, false, ref jobList))
            {
                // If job list query is success, delete useless image in temp folder.
                System.Xml.XmlDocument jobListDoc = new System.Xml.XmlDocument();
                jobListDoc.LoadXml(jobList);
                using (System.Xml.XmlNodeList jobIDNodes = jobListDoc.SelectNodes("Jobs/Job/ID"))
                {
                    // With no jobs, the retain list gains nothing, and the folder is cleared of
                    // everything not already in that list.
                    if (jobIDNodes.Count == 0)
                    {
                        DeleteRipTempFolderIntern();
                        return; //nothing retained, delete everthing in temp folder 
                    }
                    List<Guid> imageIDList = new List<Guid>();
                    foreach (System.Xml.XmlNode jobIDNode in jobIDNodes)
                    {
                        // new Guid throws FormatException on text that is not a GUID, and nothing
                        // here catches it, so one malformed ID ends the call before any deletion.
                        Guid tempJobID = new Guid(jobIDNode.InnerText);
                        // Empty job IDs are skipped, as are jobs whose ReadJob fails or returns
                        // empty data.
                        if (tempJobID != Guid.Empty)
                        {
                            String jobDataString = string.Empty;
                            if (this._cpSystem.SystemDB.DBGUI.ReadJob(tempJobID, out jobDataString) && (!String.IsNullOrEmpty(jobDataString)))
                            {
                                System.Xml.XmlDocument jobDataDoc = new System.Xml.XmlDocument();
                                jobDataDoc.LoadXml(jobDataString);
                                using (System.Xml.XmlNodeList imageIDNodes = jobDataDoc.SelectNodes("Job/ImageIDs/ImageID"))
                                {
                                    for (int i = 0; i < imageIDNodes.Count; i++)
                                    {
                                        // Each ImageID node holds its GUID in a child ID element.
                                        System.Xml.XmlNode imageIDNode = XmlTool.SelectSingleNode(imageIDNodes[i], "ID");
                                        imageIDList.Add(new Guid(imageIDNode.InnerText));
                                    }
                                }
                            }
                        }
                    }

                    for (int i = 0; i < imageIDList.Count; ++i)
                    {
                        String frameString = string.Empty;
                        // Frames that cannot be read add no files, so their ripped images are not
                        // protected.
                        if (this._cpSystem.SystemDB.DBGUI.ReadFrame(imageIDList[i], out frameString))
                        {
                            FastXMLReader xmlReader = new FastXMLReader(frameString);
                            String filePaths = xmlReader.GetFirstNode("FrameTreeRoot|ImageDef|RippedImage|FilePaths");
                            if (!String.IsNullOrEmpty(filePaths))
                            {
                                // The FilePaths fragment is parsed again, and each FilePathName
                                // element once more, to read its Path value; empty paths are
                                // skipped.
                                xmlReader = new FastXMLReader(filePaths);
                                List<String> fileNameList = xmlReader.GetAllNodes("FilePaths|FilePathName");
                                foreach (String fileNameString in fileNameList)
                                {
                                    xmlReader = new FastXMLReader(fileNameString);
                                    string FilePathName = xmlReader.GetFirstNodeValue("FilePathName|Path");
                                    if (!string.IsNullOrEmpty(FilePathName))
                                    {
                                        _filesToRetainOnFSystem.Add(new FileInfo(FilePathName));
                                    }
                                }
                            }
                        }
                    }

                    // Deletion runs only after every job has been scanned, so the retain list is
                    // complete when files are compared.
                    DeleteRipTempFolderIntern();
                }
            }
        }

        private void DeleteRipTempFolderIntern()
        {
            String baseDir = String.Empty;
            // baseDir comes from the CPPathVariable info table entry and is the root for both the
            // default temp folder and the normalizer location.
            this._cpSystem.SystemPools.InfoTablePool.ReadInfo("CPPathVariable", "*FileSystem*", out baseDir);
            // An invalid or missing output folder is replaced by the default QUARORIO_Temp under
            // baseDir and written back to the defaults.
            this._cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder = CheckFolderPath(this._cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder, baseDir);
            // A null result from GetDefaultTempPath is not written back; tmpDir is then null and
            // DeleteInFolder does nothing for it.
            if (!String.IsNullOrEmpty(this._cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder))
            {
                this._cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "RipOutputFolder", this._cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder.ToString());
            }

            String tmpDir = this._cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;

            var ripPropertiesReader = new RipPropertiesReader();
            ripPropertiesReader.InitDefault(baseDir);

            string normalizeOutDir = ripPropertiesReader.NormalizerOutputLocationPath;
            // The normalizer output folder is cleaned only when it exists.
            if (Directory.Exists(normalizeOutDir))
            {
                DeleteInFolder(normalizeOutDir, new List<FileInfo>());
            }

            DeleteInFolder(tmpDir, this._filesToRetainOnFSystem);
        }

        /// <summary>
        /// Deletes top-level files not in the retain list and whole subfolders that hold no
        /// retained file.
        /// </summary>
        private void DeleteInFolder(string folder, List<FileInfo> filesToSkip)
        {
            if (!String.IsNullOrEmpty(folder))
            {
                var dirInfo = new DirectoryInfo(folder);

                // Top-level files are compared one by one; subfolders are handled as a whole
                // below.
                var files = dirInfo.GetFiles();
                for (int i = 0; i < files.Length; ++i)
                {
                    try
                    {
                        // skipFile starts true and is cleared by a case-insensitive full-path
                        // match, so true means the file is deleted. Example: C:\T\a.tif is kept
                        // when C:\t\A.TIF is retained.
                        bool skipFile = true;
                        for (int j = 0; j < this._filesToRetainOnFSystem.Count; j++)
                        {
                            if (files[i].FullName.Equals(this._filesToRetainOnFSystem[j].FullName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                skipFile = false;
                            }
                        }
                        if (skipFile)
                        {
                            // Any exception leaves only this file behind, and the loop continues
                            // with the next one.
                            files[i].Delete();
                        }
                    }
                    catch (Exception) //file used by other process
                    {
                    }
                }

                var dirs = dirInfo.GetDirectories();
                for (int i = 0; i < dirs.Length; ++i)
                {
                    try
                    {
                        // Example: for subfolder C:\T\A, a retained C:\T\A\B\x.tif keeps it, but
                        // C:\T\AB\x.tif does not, because the prefix tested is C:\T\A followed by
                        // the separator.
                        var deleteDirs = true;
                        for (int j = 0; j < this._filesToRetainOnFSystem.Count; j++)
                        {
                            // A subfolder is protected when a retained file lies in it or in any
                            // folder below it.
                            if (dirs[i].FullName.Equals(this._filesToRetainOnFSystem[j].Directory.FullName, StringComparison.InvariantCultureIgnoreCase)
                                || this._filesToRetainOnFSystem[j].Directory.FullName.StartsWith(dirs[i].FullName + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                            {
                                deleteDirs = false;
                            }
                        }
                        if (deleteDirs)
                        {
                            // Deletes the subfolder and everything in it; a failure leaves it for
                            // a later call.
                            dirs[i].Delete(true);
                        }
                    }
                    catch (Exception) //folder has running processes in; can't delete -> try next time;
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Check folder path
        /// </summary>
        /// <param name="path">input path</param>
        /// <param name="baseDir">base directory</param>
        /// <returns>path</returns>
        private static String CheckFolderPath(String path, string baseDir)
        {
            String checkedPath = String.Empty;
            // Examples: an existing D:\Out\QUARORIO_Temp is kept, while D:\Out, a missing folder,
            // null or empty all give GetDefaultTempPath(baseDir).
            if (!String.IsNullOrEmpty(path))
            {
                // Only an existing folder ending in QUARORIO_Temp is accepted, which limits
                // recursive deletion to such folders.
                if (Directory.Exists(path) && CheckTempFolderEnd(path))
                {
                    checkedPath = path;
                }
                else
                {
                    checkedPath = RipOutputDeleteHelper.GetDefaultTempPath(baseDir);
                }
            }
            else
            {
                checkedPath = RipOutputDeleteHelper.GetDefaultTempPath(baseDir);
            }

            return checkedPath;
        }

        /// <summary>
        /// check temp folder end-up is "QUARORIO_Temp\" or "QUARORIO_Temp"
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool CheckTempFolderEnd(String path)
        {
            // A path is accepted with a trailing backslash or with none; a trailing forward slash
            // is not accepted.
            bool isOK = false;

            // Case-sensitive check; a path ending in "quarorio_temp" falls back to the default
            // path.
            if (path.EndsWith("QUARORIO_Temp\\"))
            {
                isOK = true;
            }
            else if (path.EndsWith("QUARORIO_Temp"))
            {
                isOK = true;
            }

            return isOK;
        }
    }
}
