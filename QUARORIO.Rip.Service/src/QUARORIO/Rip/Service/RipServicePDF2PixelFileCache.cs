/*
 * Remembers finished, successful rip jobs so that a repeated request for the same input can reuse
 * the rendered separation files. GetFileCache and SetFileCache both build a key from the input
 * file path, the pages string, the file's creation and write times, and a checksum of the job
 * hash. A lookup first prunes entries whose files have disappeared. On a hit, it copies the cached
 * separation descriptions into the requesting job and marks that job finished. SetFileCache either
 * stores the job under its key or drops any existing entry for that key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using QUARORIO.SDK.RIP.RIPCore;
using QUARORIO.SDK.RIP.RIPTypes;
using BasicTools.Logging;
using QUARORIO.BasicTools;

namespace QUARORIO.Rip.Service
{
    [Log("QuarorioRipService")]
    public class RipServicePDF2PixelFileCache : IFileCache
    {
        /// <summary>
        /// Collection of cached files
        /// </summary>
        private Dictionary<string, IRipJob> _cachedFiles;

         /// <summary>
        /// Default construtor
        /// </summary>
        public RipServicePDF2PixelFileCache()
        {
            _cachedFiles = new Dictionary<string, IRipJob>();
        }

        /// <summary>
        /// Check if the current file is already in cache
        /// </summary>
        /// <param name="ripJob">Current rip job</param>
        /// <returns>True if there is a cache for the file, false otherwise</returns>
        public bool GetFileCache(IRipJob ripJob)
        {
            if (ripJob == null)
                return false;

            string fileName = GetFileName(ripJob);
            string page = GetPagesToPrint(ripJob);
            // An empty key, returned when the input file is missing, can never match because empty
            // keys are never stored, so such a job is always a miss.
            string key = this.GetKey(fileName, page, ripJob.Hash);

            //First check if the files still exists
            CleanUpCache();

            if (_cachedFiles.ContainsKey(key))
            {
                if (FilesExists(_cachedFiles[key].SeparationFiles))
                {
                    // Replaces rather than merges the requester's separation list, then sets the
                    // same final state a real successful rip leaves behind.
                    ripJob.SeparationFiles.Clear();

                    foreach (ISepFilesDescription sepFileDecription in _cachedFiles[key].SeparationFiles)
                    {
                        ripJob.SeparationFiles.Add(sepFileDecription);
                    }
                    
                    ripJob.JobMainState = RIPTypesConstants.JobMainState.Finished;
                    ripJob.JobSubState = RIPTypesConstants.JobSubState.Ripping_Done;
                    ripJob.RipSuccess = true;
                    
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Set the rip job to cache.
        /// </summary>
        /// <param name="ripJob">Current rip job that needs to be cached</param>
        public void SetFileCache(IRipJob ripJob)
        {
            if (ripJob == null)
                return;

            string fileName = GetFileName(ripJob);
            string page = GetPagesToPrint(ripJob);
            string key = this.GetKey(fileName, page, ripJob.Hash);

            // Only a finished, successful job with exactly one separation file description is
            // cached. Any other outcome evicts a previous entry for the same key, so a failed
            // re-rip invalidates stale results.
            if (ripJob.JobMainState == RIPTypesConstants.JobMainState.Finished && 
                ripJob.RipSuccess &&
                ripJob.SeparationFiles !=null && 
                ripJob.SeparationFiles.Count == 1)
            {

                if (!string.IsNullOrEmpty(key))
                {
                    _cachedFiles[key] = ripJob;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(key) && _cachedFiles.ContainsKey(key))
                {
                    try
                    {
                        // Remove does not throw for a missing key, and ContainsKey has already
                        // been checked, so this catch only logs an unexpected failure.
                        _cachedFiles.Remove(key);
                    }catch(Exception ex)
                    {
                        Logging.Trace(this, ex, string.Empty);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the input file name of the job
        /// </summary>
        private string GetFileName(IRipJob ripJob)
        {
            // When both locations are set, the PostScript path is assigned last and wins. With
            // neither set, the result is empty, and GetKey will then return an empty key.
            string fileName = string.Empty;
                               
            if (ripJob.InputPdfFileLocation != null)
            {
                fileName = ripJob.InputPdfFileLocation.FullName;
            }

            if (ripJob.InputPSFileLocation != null)
            {
                fileName = ripJob.InputPSFileLocation.FullName;
            }

            return fileName;
        }

        /// <summary>
        /// Construct pages to print string
        /// </summary>
        private string GetPagesToPrint(IRipJob ripJob)
        {
            string page = string.Empty;

            // Any option other than All, Custom or One leaves page empty, so all such jobs for the
            // same file share that part of the key.
            switch (ripJob.RipDescription.PagesToPrintOption)
            {
                case RIPTypesConstants.PagesToPrintOption.All:
                    page = RipUtility.GetGuiPagesToPrint(ripJob.RipDescription.PagesToPrintSequence);
                    break;
                case RIPTypesConstants.PagesToPrintOption.Custom:
                    page = ripJob.RipDescription.PagesToPrint;
                    break;
                case RIPTypesConstants.PagesToPrintOption.One:
                    // SingelPageIndex is zero-based, so index 0 yields "1". The invariant culture
                    // keeps the digits independent of the machine's locale.
                    page = (ripJob.RipDescription.SingelPageIndex + 1).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    break;
            }
            
            return page;
        }

        /// <summary>
        /// Construct a key string with input file name, page number, creation time and last write time
        /// </summary>
        private string GetKey(string inputFile, string pageNumber, byte[] hash)
        {
            if (!File.Exists(inputFile))
            {
                return string.Empty;
            }

            // The checksum of the job hash becomes part of the key.
            string hashfile = QUARORIO.Tools.HashTool.GetChecksum(hash);

            FileInfo fileInfo = new FileInfo(inputFile);
            // Example: "c:\jobs\a.pdf" with page "1" becomes "C:\JOBS\A.PDF_1_<created>_
            // <written>_ <checksum>" with the times in uppercase. The times use the current
            // culture's date format, and the last two separators include a space. Any change to
            // the path, pages, timestamps or hash therefore produces a new key.
            return (inputFile + "_" + pageNumber + "_" + fileInfo.CreationTime + "_ " + fileInfo.LastWriteTime + "_ " + hashfile).ToUpper();
        }

        /// <summary>
        /// Check if files from file list exists
        /// </summary>
        /// <param name="fileList">List of files</param>
        /// <returns>True if all files exists, false otherwise</returns>
        private bool FilesExists(Collection<ISepFilesDescription> fileList)
        {
            bool fileExists = false;

            if (fileList != null)
            {
                fileExists = true;

                for (int i = 0; i < fileList.Count; i++)
                {
                    for (int j = 0; j < fileList[i].Separations.Count; j++)
                    {
                        if (!File.Exists(fileList[i].Separations[j].FileLocation))
                        {
                            fileExists = false;
                            break;
                        }
                    }

                    // A null FileLocation is skipped, so a description without its own file is
                    // judged only by its separations.
                    if (fileList[i].FileLocation != null && !File.Exists(fileList[i].FileLocation.FullName))
                    {
                        fileExists = false;
                        break;
                    }
                }
            }

            return fileExists;
        }

        /// <summary>
        /// Remove all the jobs that are ripped but no longer exists anymore
        /// </summary>
        private void CleanUpCache()
        {
            // Keys are gathered first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            List<string> keysToDelete = new List<string>();

            foreach (KeyValuePair<string, IRipJob> entry in _cachedFiles)
            {
                if (entry.Value.InputPdfFileLocation != null)
                {
                    if (!File.Exists(entry.Value.InputPdfFileLocation.FullName))
                    {
                        keysToDelete.Add(entry.Key);
                        continue;
                    }
                }

                if (!Directory.Exists(entry.Value.TemporaryDirectory.FullName))
                {
                    keysToDelete.Add(entry.Key);
                    continue;
                }

                foreach (ISepFilesDescription sepFileDesc in entry.Value.SeparationFiles)
                {
                    for (int index = 0; index < sepFileDesc.Separations.Count; index++)
                    {
                        if (!File.Exists(sepFileDesc.Separations[index].FileLocation))
                        {
                            // There is no continue here, so an entry with several missing
                            // separations is added once per missing file; the ContainsKey check
                            // below skips keys that were already removed.
                            keysToDelete.Add(entry.Key);
                        }
                    }
                }
            }

            foreach (string keyToDelete in keysToDelete)
            {
                if (_cachedFiles.ContainsKey(keyToDelete))
                {
                    _cachedFiles.Remove(keyToDelete);
                }
            }
        }
    }
}
