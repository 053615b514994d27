/*
 * Builds and tears down the runtime context for GalvaFen publishing: a JCSystem, a workflow cache,
 * a virtual session over a CzCommunicator, a download queue and a CzDispatcher. It exposes these
 * to the dispatcher through IControllerEnvironment. Init must run before any property is read,
 * because each property returns a field that Init fills. Exit releases the parts in reverse order
 * of dependence, dispatcher first and JCSystem last.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using BasicTools.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.JobCreator;
using QUARORIO.CPTypes;
using QUARORIO.Db;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Cz.Publisher.Communicator;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.Types;

namespace QUARORIO.Cz.Publisher
{
    [Log("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzPublisher : TraceBase<CzPublisher>, ICzPublisher, IControllerEnvironment
    {
        private CzDispatcher _dispatcher;
        private ICzVirtualSession _virtualSession;
        private IJCSystem _jcSystem;
        private IEntityCache<IWorkflow> _workflowCache;
        private TransferQueue _downloadQueue;

        public void Init()
        {
            Trace(TraceLevels.Verbose, "Init");

            // release jcSystem
            QUARORIO.JobCreator.JCSystem.Release(_jcSystem);

            // reinit
            _jcSystem = QUARORIO.JobCreator.JCSystem.Create();

            if (!_jcSystem.Init())
            {
                // This exception reaches CzPublisherCreator.Init, which logs it and marks itself
                // uninitialized.
                throw new Exception("Unable to initialize CzPublisher: JCSystem");
            }

            // create caches
            _workflowCache = QUARORIO.Caching.EntityCacheFactory.CreateWorkflowCacheWithoutValidation(_jcSystem.DbCommon);
            _workflowCache.NextRound();


            ICzCommunicator communicator = new CzCommunicator(new CzChannelFactory());
            // GetGalvaFenSettings reads through GalvaFenDb, which uses _jcSystem, so this must
            // follow the JCSystem setup; if the settings read fails, the session receives null.
            _virtualSession = new CzVirtualSession(communicator, GetGalvaFenSettings());
            _downloadQueue = new TransferQueue();

            _dispatcher = new CzDispatcher(new TasksDispatcher());
            // Passing this as the environment makes the dispatcher able to read every field here,
            // so this call comes last, after all of them are set.
            _dispatcher.Init(this);
        }

        public void Exit()
        {
            Trace(TraceLevels.Verbose, "Exit");

            // The dispatcher is stopped before the queue and JCSystem it works with are disposed
            // and released.
            _dispatcher.Exit();
            _dispatcher = null;

            _downloadQueue.Dispose();
            _downloadQueue = null;

            _workflowCache = null;

            // release JCSystem
            QUARORIO.JobCreator.JCSystem.Release(_jcSystem);
            _jcSystem = null;
        }

        public GalvaFenSettings GetGalvaFenSettings()
        {
            GalvaFenSettings settings;

            if (!GalvaFenDb.GetSettings(out settings))
            {
                return null;
            }

            return settings;
        }

        #region IManager Members

        public ITransferQueue DownloadQueue
        {
            get
            {
                // Each read copies the dispatcher's current waiting time onto the queue before
                // returning it, so callers see the latest value; this requires _dispatcher to be
                // set.
                _downloadQueue.WaitingTime = _dispatcher.DispatcherWaitingTime;

                return _downloadQueue;
            }
        }

        public IDbGalvaFen GalvaFenDb
        {
            get { return _jcSystem.DbGUI.Entities.GalvaFen; }
        }

        #endregion

        #region IControllerEnvironment Members

        public IJCSystem JCSystem
        {
            get { return _jcSystem; }
        }

        public ICzVirtualSession VirtualSession
        {
            get { return _virtualSession; }
        }

        public CzDispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        public IEntityCache<IWorkflow> WorkflowCache
        {
            get { return _workflowCache; }
        }

        #endregion
    }
}
