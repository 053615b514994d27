/*
 * Carries the state of one upload. ID, remote site and target address are fixed when the task is
 * built, while status, progress, speed, messages and completion time change through setters. Clone
 * produces a snapshot through the private copy constructor, but the image and standard name lists
 * stay shared with the original. The public constructor validates ID and path and starts an empty
 * log list; the parameterless one validates nothing.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ExportImport;

namespace QUARORIO.ExportImport.FTP
{
    public class UploadTask : IUploadTask, ICloneable
    {
        private Guid _id;
        private Guid _remoteSiteId;
        private string _filePath;
        private double _fileSize;
        private string _targetAddress;
        private string _message;
        private List<string> _logMessages;
        private UploadStatus _ftpUploadStatus;
        private int _progressPercent;
        private double _uploadSpeed;
        private bool _isCancelled;
        private string _versionBuild;
        private List<string> _imageNames;
        private List<string> _standardNames;
        /// <summary>
        /// Starts at DateTime.MaxValue instead of the default DateTime and keeps that value until
        /// CompletedTime is set.
        /// </summary>
        private DateTime _completedTime = DateTime.MaxValue;

        #region IFtpUploadTask Members
        /// <summary>
        /// Leaves every field at its default, so ID is Guid.Empty and LogMessages returns null.
        /// </summary>
        public UploadTask() { }

        /// <summary>
        /// Guid.Empty as id throws ArgumentException, and a null or empty filePath throws
        /// ArgumentNullException, even when the path is empty rather than null. Both name lists are
        /// stored by reference. File size, progress, speed and status start at their defaults.
        /// </summary>
        public UploadTask(Guid id, Guid remoteSiteId, string filePath, string targetAddress, string versionBuild, List<string> imageNames, List<string> standardNames)
        {
            if (id == System.Guid.Empty)
                throw new ArgumentException();
            
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException();
            
            _id = id;            
            _remoteSiteId = remoteSiteId;
            _filePath = filePath;
            _targetAddress = targetAddress;
            _versionBuild = versionBuild;
            _imageNames = imageNames;
            _standardNames = standardNames;
            _logMessages = new List<string>();
        }
        /// <summary>
        /// The log list is copied into a new list, so adding to a clone's LogMessages leaves the
        /// original alone. ImageNames and StandardNames are copied by reference, so editing those
        /// lists in either copy shows in both.
        /// </summary>
        private UploadTask(UploadTask ftpUploadTask)
        {
            _id = ftpUploadTask.ID;            
            _remoteSiteId = ftpUploadTask.RemoteSiteID;
            _filePath = ftpUploadTask.FilePath;
            _versionBuild = ftpUploadTask.VersionBuild;
            _imageNames=ftpUploadTask.ImageNames;
            _standardNames = ftpUploadTask.StandardNames; 
            _fileSize = ftpUploadTask.FileSize;
            _targetAddress = ftpUploadTask.TargetAddress;
            _message = ftpUploadTask.Message;
            _logMessages = ftpUploadTask.LogMessages == null ? null : new List<string>(ftpUploadTask.LogMessages);
            _ftpUploadStatus = ftpUploadTask.UploadStatus;
            _progressPercent = ftpUploadTask.ProgressPercent;
            _uploadSpeed = ftpUploadTask.UploadSpeed;
            _completedTime = ftpUploadTask.CompletedTime;
            _isCancelled = ftpUploadTask.IsCancelled;
        }
        public Guid ID
        {
            get { return _id; }
        }

        public Guid RemoteSiteID
        {
            get { return _remoteSiteId; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Returns the internal list as IList, so callers append log lines to it directly.
        /// </summary>
        public IList<string> LogMessages
        {
            get { return _logMessages; }
        }

        public UploadStatus UploadStatus
        {
            get { return _ftpUploadStatus; }
            set { _ftpUploadStatus = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public double FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        public string VersionBuild
        {
            get { return _versionBuild; }
            set { _versionBuild = value; }
        }

        public List<string> ImageNames
        {
            get { return _imageNames; }
            set { _imageNames = value; }
        }

        public List<string> StandardNames
        {
            get { return _standardNames; }
            set { _standardNames = value; }
        }

        public string TargetAddress
        {
            get { return _targetAddress; }
        }

        public int ProgressPercent
        {
            get { return _progressPercent; }
            set { _progressPercent = value; }
        }

        public double UploadSpeed
        {
            get { return _uploadSpeed; }
            set { _uploadSpeed = value; }
        }

        public DateTime CompletedTime
        {
            get { return _completedTime; }
            set { _completedTime = value; }
        }

        public bool IsCancelled
        {
            get { return _isCancelled; }
            set { _isCancelled = value; }
        }

       

        /// <summary>
        /// Returns object as ICloneable requires, so callers cast the result to UploadTask or
        /// IUploadTask.
        /// </summary>
        public object Clone()
        {
            return new UploadTask(this);
        }
        #endregion
    }
}
