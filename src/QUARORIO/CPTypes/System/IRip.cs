/*
 * Declares a single operation that builds files from spot color iteration parameters and reports
 * the outcome through a result object.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPInterop;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Types;
using QUARORIO.CPTypes.SpotColorIteration;

namespace QUARORIO.CPTypes.System
{
    public interface IRip
    {
        /// <summary>
        /// Both dictionaries are out parameters, so an implementation must assign them on every
        /// path that returns, failing results included.
        /// </summary>
        IQuarorioResult CreateFiles(ISpotColorIterationRipParams param, out Dictionary<String, IPageSelectionInfo> fileList, out Dictionary<String, IPageSelectionInfo> headerFileList);
    }
}
