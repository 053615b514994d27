/*
 * Declares main and additional log cleanup and packing of an error report file.
 */
using QUARORIO.CPTypes.ErrorReporting;
using System;

namespace QUARORIO.CPTypes.Interfaces.Controller.LogsProcessing
{
    public interface ILogsProcessingController
    {
        void DoMainLogsCleanup();
        void DoAdditionalLogsCleanup();
        /// <summary>
        /// Packing takes a file count limit, an age limit and a SeparateLogFile choice.
        /// </summary>
        void DoErrorReportPacking(String errorReportFilePath, TypeOfErrorReporting typeOfErrorReporting, int filesCountLimitation, int filesAgeLimitation, SeparateLogFile separateLogFile);
    }
}
