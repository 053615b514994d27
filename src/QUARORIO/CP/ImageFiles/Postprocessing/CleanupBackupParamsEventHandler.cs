/*
 * Handler signature for events carrying CleanupBackupParamsEventArgs from their sender.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.ImageFiles.Postprocessing
{
    public delegate void CleanupBackupParamsEventHandler(object sender, CleanupBackupParamsEventArgs e);
}
