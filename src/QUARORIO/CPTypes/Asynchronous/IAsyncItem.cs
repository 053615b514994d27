using System.ComponentModel;
using QUARORIO.CPInterop;

namespace QUARORIO.CPTypes.Asynchronous
{
    /// <summary>
    /// A background work unit whose callbacks match the BackgroundWorker event signatures. DoWork
    /// runs on a worker thread. ProgressChanged and EndProcessing run on the starting thread when
    /// that thread has a synchronization context. An exception thrown in DoWork arrives as e.Error,
    /// and reading e.Result in that case throws.
    /// </summary>
    public interface IAsyncItem
    {
        IInterop Interop { get; set; }

        /// <summary>
        /// The asynchronous work method
        /// Use sender as control to get access to properties
        /// Call ReportProgress if needed
        /// To cancel the work call
        /// ((BackgroundWorker)sender).CancelAsync();
        /// and return
        /// In the return parameter
        /// e.Result = obj_that_represent_result or bool  
        /// Exception can be catch using 
        /// e.Error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DoWork(object sender, DoWorkEventArgs e);

        /// <summary>
        /// Called when DoWork calls ReportProgress
        /// Use sender as control to get access to properties
        /// The result (when ReportsProgress is true) passed in can be retrived in  
        /// e.UserState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProgressChanged(object sender, ProgressChangedEventArgs e);

        /// <summary>
        /// Called after DoWork ended
        /// Use sender as control to get access to properties
        /// e.Result - has the result passed in DoWork method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EndProcessing(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// If true should be called to cancel the background operation
        /// e.g. myBackgroundWorker.CancelAsync();
        /// </summary>
        bool SupportsCancellation { get; }

        /// <summary>
        /// if true ProgressChanged will be called whenever myBackgroundWorker.ReportProgress() is called
        /// </summary>
        bool ReportsProgress { get; }

        bool CanSerialize { get; }

        int ItemID { get; }
    }

    /// <summary>
    /// Signature of ISyncAsyncManager.OnHashIDCreated. It carries the hash ID and the item that
    /// created it.
    /// </summary>
    public delegate void HashIDCreated(int HashID , IAsyncItem creatorItem);
}
