/*
 * Describes one upload to a remote site. Its identity, file and target data are read-only, while
 * progress, speed, message and the cancel flag can be set as it runs. It also extends ICloneable.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ExportImport;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IUploadTask : ICloneable
    {
        Guid ID { get; }
        Guid RemoteSiteID { get; }
        string Message { get; set; }
        bool IsCancelled { get; set; }
        IList<string> LogMessages { get; }
        UploadStatus UploadStatus { get; }
        string FilePath { get; }
        string VersionBuild { get; }
        List<String> ImageNames { get; }
        List<String> StandardNames { get; }
        double FileSize { get; }
        string TargetAddress { get; }
        int ProgressPercent { get; set; }
        double UploadSpeed { get; set; }
        DateTime CompletedTime { get; }
    }
}
