/*
 * Plain data row holding the name, type and version of one entity.
 */
namespace QUARORIO.CPTypes.UploadContainerWizard
{
    public class UploadDownloadResultTableItem
    {
        public string EntityName { get; set; }
        public string EntityType { get; set; }
        public string Version { get; set; }
    }
}
