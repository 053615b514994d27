/*
 * Disposable HP print session with job and page calls, plus job status queries and job
 * cancellation, each returning a success flag.
 */
using System;

namespace QUARORIO.PrnService.Driver.HP
{
    public interface IHpPrintInterface : IDisposable
    {
        bool StartJob();
        bool StartPage();
        bool EndPage(bool normal);
        bool EndJob();
        bool GetJobStatus(out string status);
        bool CancelJob();
        IHpzPrintInterface HpPrint { get; }
    }
}
