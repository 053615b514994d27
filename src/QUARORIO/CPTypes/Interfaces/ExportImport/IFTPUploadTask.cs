/*
 * Describes one upload of a file to a remote site, with its status, progress, speed, log messages
 * and completion time. ICloneable lets callers take copies of a task.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IFtpUploadTask: ICloneable
    {
        Guid ID { get; }
        Guid RemoteSiteID { get; }
        string Message { get; set; }
        bool IsCancelled { get; set; }
        IList<string> LogMessages { get ; }
        CPTypes.ExportImport.FtpUploadStatus FtpUploadStatus { get; }
        string FilePath { get;}
        double FileSize { get;}
        string TargetAddress { get;}
        int ProgressPercent { get; set; }
        double UploadSpeed { get; set; }
        DateTime CompletedTime { get; }
      }
}
