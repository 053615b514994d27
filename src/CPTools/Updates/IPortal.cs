/*
 * Declares a portal that is first initialized with a product context, a file load environment and
 * a root path, and then updates missing files while reporting progress.
 */
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using System.Collections.Generic;

namespace CPTools.Updates
{
    public interface IPortal
    {
        WellKnownInitializationError Initialize(ProductContext context, IFileLoadServiceEnv fileLoadServiceEnv, string productRootPath);
        /// <summary>
        /// Returns each file request paired with its own update error.
        /// </summary>
        IEnumerable<KeyValuePair<FileRequest, WellKnownUpdateError>> Update(IEnumerable<FileRequest> missingFiles, ProgressChangedDelegate progressHandler);
    }

    public delegate void ProgressChangedDelegate(object sender, ProgressChangedEventArgs e);
}
