/*
 * Declares the internal, non-COM contracts of the publisher: the environment handed to the
 * dispatcher and to every task it creates, a publisher with Init and Exit, sub-controllers and the
 * session.
 */
using QUARORIO.Cz.Network;
using System.Runtime.InteropServices;

using BasicTools.Interfaces;

using QUARORIO.Db;
using QUARORIO.JobCreator;
using QUARORIO.Types;
using BasicTools.Logging;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Publisher.Interfaces
{

    [ComVisible(false)]
    interface IControllerEnvironment
    {
        IDbGalvaFen GalvaFenDb { get; }
        IJCSystem JCSystem { get; }
        IEntityCache<IWorkflow> WorkflowCache { get; }
        ICzVirtualSession VirtualSession { get; }
        ITransferQueue DownloadQueue { get;  }
        CzDispatcher Dispatcher { get; }
        GalvaFenSettings GetGalvaFenSettings();
        
    }

    [ComVisible(false)]
    interface ICzPublisher
    {
        void Init();
        void Exit();
    }

    [ComVisible(false)]
    interface ICzSubController
    {
        /// <summary>
        /// A sub-controller takes the environment in Init and returns a TaskResult for each Task
        /// given to Process.
        /// </summary>
        void Init(IControllerEnvironment env);
        TaskResult Process(Task task);
    }

    [ComVisible(false)]
    interface ICzVirtualSession : ICommunicationSession
    {
        long TicketsTimestampToken { get; set; }
    }
}
