/*
 * Disposable Epson print session with start and end calls for jobs and pages, each returning a
 * success flag.
 */
using System;

namespace QUARORIO.PrnService.Driver.Epson
{
    public interface IEpPrintInterface : IDisposable
    {
        bool StartJob();
        bool StartPage();
        bool EndPage(bool normal);
        bool EndJob();
        IEpsonPrintInterface EpPrint { get; }
    }
}
