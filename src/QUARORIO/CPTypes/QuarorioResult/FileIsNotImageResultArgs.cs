/*
 * Carries the list of files that failed an image check as result arguments, and turns that list
 * into a user message by placing the names into a format string the caller supplies. The
 * constructor only traces a null or empty list and stores the list as given, without copying it.
 * FailedFiles and FormatUserMessage both read that stored list each time they run, so later
 * changes to the caller's list show up in both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Tools.QuarorioResult;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CPTypes.QuarorioResult
{
    /// <summary>
    /// Contains special result args for proofstudio
    /// </summary>
    public class FileIsNotImageResultArgs : IQuarorioResultArgs
    {

        private IList<string> _fileNames;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileNames">Filenames with failures</param>
        public FileIsNotImageResultArgs(IList<string> fileNames)
        {
            // A null or empty list is only traced, not rejected, so the instance is still created.
            if (fileNames== null)
            {
                Trace.TraceError(
                    string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(), "FileIsNotImageResultArgs", "null reference passed for file name list!"));
            }
            if (fileNames != null && fileNames.Count == 0)
            {
                Trace.TraceError(
                    string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(), "FileIsNotImageResultArgs", "no failed files in list!"));
            }

            _fileNames = fileNames;
            
        }
        /// <summary>
        /// Getter for failed Files
        /// </summary>
        public IEnumerable<string> FailedFiles
        {
            get
            {
                
                // The stored list is read only when the sequence is enumerated, not when the
                // property is read.
                foreach (string fileName in _fileNames)
                {
                    yield return fileName;
                }
                
            }
        }
        /// <summary>
        /// returns the current instance
        /// </summary>
        object IQuarorioResultArgs.ResultArgs
        {
            get { return this; }
        }
        /// <summary>
        /// Generates a user message with additional failed filename information
        /// </summary>
        /// <param name="formatString">a format string (e.g. "Failed file: {0}")</param>
        string IQuarorioResultArgs.FormatUserMessage(string formatString)
        {
            string fileNames = string.Empty;
            foreach (string fileName in _fileNames)
            {
                // Each name gets a newline in front of it, so ["a.tif", "b.tif"] yields
                // "\na.tif\nb.tif", which starts with a line break.
                fileNames = string.Format("{0}\n{1}", fileNames, fileName);
            }

            // This is empty only when the list had no entries; formatting still goes ahead.
            if (fileNames == string.Empty)
            {
                Trace.TraceError(
                    string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(), "IQuarorioResultArgs.FormatUserMessage", "no file name to display!"));
            }

            try
            {
                fileNames = string.Format(formatString, fileNames);
            }
            catch(FormatException)
            {
                // A format string that cannot be formatted with one argument, such as "Failed:
                // {1}", is returned unchanged and without the file names.
                fileNames = formatString;                
            }

            return fileNames;
        }
    }
}
