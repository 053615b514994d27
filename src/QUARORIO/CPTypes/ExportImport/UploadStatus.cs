/*
 * Upload stages with fixed values, from Initialization 0 through Completed 6 and Deleted 7.
 */
namespace QUARORIO.CPTypes.ExportImport
{
    public enum UploadStatus
    {
        Initialization = 0,
        ArchivePrepared = 1,
        PrepareForUpload = 2,
        Uploading = 3,
        CanceledByUser = 4,
        Error = 5,
        Completed = 6,
        Deleted = 7
    }
}
