using System;
using System.IO;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// One file of a hotfolder as the database reports it: its path, processing state and the time
    /// it was registered.
    /// </summary>
    public class FileReportEntryBase
    {
        private readonly string _filePathName;
        private readonly FileProcessState _status;
        private readonly DateTime _createdDate;

        public FileReportEntryBase(string filePathName, FileProcessState status, DateTime createdDate)
        {
            _filePathName = filePathName;
            _status = status;
            _createdDate = createdDate;
        }

        public string FilePathName
        {
            get { return _filePathName; }
        }

        /// <summary>
        /// The file name without its folder.
        /// </summary>
        public string FileName
        {
            get { return string.IsNullOrEmpty(_filePathName) ? string.Empty : Path.GetFileName(_filePathName); }
        }

        public FileProcessState Status
        {
            get { return _status; }
        }

        public DateTime CreatedDate
        {
            get { return _createdDate; }
        }
    }
}
