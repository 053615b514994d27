using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Class for downloading a GalvaFen file using TransferQueue
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzDownloadTask : TransferTask
    {
        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="env"></param>
        /// <param name="galvaFenFileId"></param>
        public CzDownloadTask(IControllerEnvironment env, Guid galvaFenFileId)
            : base(new CzSubControllerDownload(env), env.DownloadQueue, galvaFenFileId)
        {
        }

        /// <summary>
        /// Includes the file id and retry count so log lines can tell retries apart.
        /// </summary>
        public override string ToString()
        {
            return "CzDownloadTask " + GalvaFenFileId + " " + RetryCount;
        }
    }
}
