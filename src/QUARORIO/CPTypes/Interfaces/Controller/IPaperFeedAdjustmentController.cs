/*
 * Declares a paper feed adjustment run for one printer: Init takes the printer id and reports
 * success as a bool, Start and Stop control the run, and ProgressChanged carries iteration status.
 */
using System;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CPTypes.Interfaces.Controller
{
    public interface IPaperFeedAdjustmentController : IDisposable
    {
        bool Init(Guid printerId);
        void Start();
        void Stop();
        string MediaName { get; }
        string PrinterName { get; }

        event EventHandler<QUARORIO.CP.Wizard.SpotColorIteration.IterationStatusArgs> ProgressChanged;

        IProductInfo ProductInfo { get; }

        /// <summary>
        /// Hands back both values of the last iteration through out parameters.
        /// </summary>
        void GetLastIteration(out double paperFeed, out double calc);

        double GetBestIteration();
    }
}
