/*
 * Holds the outcome of a test pattern: a status, a title and a list of file names. The
 * parameterless constructor starts at Error with an empty title and list. The other constructors
 * copy file names into a new list instead of keeping the one passed in, and AddFile appends to it.
 */
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Classes
{
    public class TestPatternResult
    {
        /// <summary>
        /// Recognised is the zero value and so the field default, which is why the parameterless
        /// constructor sets Error explicitly.
        /// </summary>
        public enum Status
        {
            Recognised,
            Error,
            Warning,
            Success,
        };

        private Status mResultStatus;
        /// <summary>
        /// Title of this chart (patch identifier)
        /// </summary>
        private string mTitle;
        /// <summary>
        /// List of name chart files
        /// </summary>
        private List<string> mFiles;

        public Status ResultStatus
        {
            get { return mResultStatus; }
            set { mResultStatus = value; }
        }

        /// <summary>
        /// Title of this chart
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        /// <summary>
        /// There is no setter, but the live list is returned, so callers can add to it or clear it
        /// directly.
        /// </summary>
        public List<string> Files
        {
            get { return mFiles; }
        }

        public TestPatternResult()
        {
            mResultStatus = Status.Error;
            mTitle = string.Empty;
            mFiles = new List<string>();
        }

        /// <summary>
        /// A null iFiles gives an empty list. iTitle is stored as given, even when null.
        /// </summary>
        public TestPatternResult(string iTitle, Status iResultStatus, List<string> iFiles)
        {
            mTitle = iTitle;
            mResultStatus = iResultStatus;
            mFiles = new List<string>();

            if (iFiles != null)
            {
                foreach (string file in iFiles)
                {
                    mFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// iOriginal must not be null; its file names are copied into a new list.
        /// </summary>
        public TestPatternResult(TestPatternResult iOriginal)
        {
            mTitle = iOriginal.Title;
            mResultStatus = iOriginal.ResultStatus;
            mFiles = new List<string>();

            foreach (string file in iOriginal.Files)
            {
                mFiles.Add(file);
            }
        }

        public void AddFile(string iFile)
        {
            mFiles.Add(iFile);
        }
    }
}
