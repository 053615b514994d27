/*
 * Lists the stages an FTP upload task reports through its FtpUploadStatus property.
 */
namespace QUARORIO.CPTypes.ExportImport
{
    public enum FtpUploadStatus
    {
        Initialization,
        ArchivePrepared,
        PrepareForUpload,
        Uploading,
        CanceledByUser,
        Error,
        Completed,
        Deleted
    }
}
