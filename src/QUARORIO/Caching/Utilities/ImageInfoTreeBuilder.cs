/*
 * Checks an XML files node string as the first step of building an image info tree.
 */
using System;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Globals;

namespace QUARORIO.Caching.Utilities
{
    internal class ImageInfoTreeBuilder
    {
        #region Methods

        /// <summary>
        /// Returns an error result wrapping a NullReferenceException when filesNode is null or
        /// empty; any other input yields a success result.
        /// </summary>
        public IQuarorioResult CreateTreeFromXml(string filesNode, ref ImageInfoTree imageInfoTree)
        {
            // Emitted only when the general trace switch level is exactly Info.
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, (this.ToString() + ".CreateTreeFromXml()"));
            if (String.IsNullOrEmpty(filesNode) == true)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No files"));

            ImageInfoTree tmpImageInfoTree = new ImageInfoTree();
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
}
