/*
 * Creates and drives executors that wait until a printer action's response reports Processed,
 * Cancelled or Failed, then delete the action from the pool and report the outcome. Print jobs use
 * the collection strategy: they are queued into one process-wide CollectionExecutorOverDbBase,
 * whose thread calls DoIteration on every queued executor about once a second and dequeues those
 * that report done. Maintenance and status requests keep the default ThreadPool strategy, where
 * the base class's Start is used and Execute holds the polling loop. Both paths turn Failed into
 * ExecutionFailedException and Cancelled into a cancellation exception chosen from the executor's
 * own state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using BTLogging = BasicTools.Logging.Logging;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// The constructor keeps nothing from the printer argument; each BeginExecute creates an
    /// executor and starts it before returning it.
    /// </summary>
    class ExecutorOverDbBaseFactory : IExecutorFactory
    {
        public ExecutorOverDbBaseFactory(IInstalledPrinter printer) { }

        #region IExecutorFactory Members


        public IActionExecutor BeginExecute(IcpMaintenance maintenanceJob)
        {
            // Tests show, that an immediate execution era solves the problem.
            // Thus, the collection executor at this point is no longer being used, and "BeginExecute(...)" is called 
            ExecutorOverDbBase executor = new ExecutorOverDbBase(maintenanceJob);
            // Default ThreadPool strategy, so Start goes to the base class instead of the
            // collection queue.
            executor.Start();
            return executor;
        }

        public IActionExecutor BeginExecute(IcpPrintJob job)
        {
            // Print jobs take the same collection path as EnqueueExecutor.
            return EnqueueExecutor(job);
        }

        public IActionExecutor EnqueueExecutor(IcpPrintJob job)
        {
            // With CollectionExecution, Start links the executor to the action and adds it to the
            // shared collection thread instead of starting its own work.
            ExecutorOverDbBase executor = new ExecutorOverDbBase(job, ExecutorOverDbBase.Strategy.CollectionExecution);
            executor.Start();
            return executor;
        }

        /// <summary>
        /// Job submission without collection, instead directly (uses the threadpool)
        /// </summary>
        /// <param name="job">the job to submit</param>
        /// <returns>the executor of the job, which gets a ThreadPool thread</returns>
        public IActionExecutor BeginExecute(IcpStatusRequest job)
        {
            ExecutorOverDbBase executor = new ExecutorOverDbBase(job);
            executor.Start();
            return executor;
        }
        #endregion
    }

    /// <summary>
    /// Can handle async execution if JobActionExecutorStrategy would not work.
    /// </summary>
    class ExecutorOverDbBase : ActionExecutorBase
    {
        /// <summary>
        /// ThreadPool: Execute polls on a pool thread; CollectionExecution: the shared collection thread polls.
        /// </summary>
        public enum Strategy { ThreadPool, CollectionExecution }

        /// <summary>
        /// Lets DoIteration perform the initial state promotion only on its first call.
        /// </summary>
        private bool _firstRun = true;
        /// <summary>
        /// Defaults to ThreadPool; only the two-argument constructor changes it.
        /// </summary>
        private Strategy _executionStrategy = Strategy.ThreadPool;

        public ExecutorOverDbBase(IcpAction action)
            : base(action)
        {
        }

        public ExecutorOverDbBase(IcpAction action, Strategy executionStrategy)
            : this(action)
        {
            _executionStrategy = executionStrategy;
        }

        public override void Start()
        {
            if (_executionStrategy == Strategy.CollectionExecution)
            {
                // The action is linked to this executor before the collection thread can poll it
                // for the first time.
                action.MeetExecutor(this);
                // enqueue to worker...
                CollectionExecutorOverDbBase.Instance().Enqueue(this);
            }
            else
            {
                base.Start();
            }
        }

        /// <summary>
        /// Should only used by the ExecutorCollection class.
        /// </summary>
        /// <returns>true if the action has finished.</returns>
        public bool DoIteration()
        {
            bool done = false;
            try
            {
                if (_firstRun)
                {
                    // On the first call the state moves to Processing only if no cancel has been
                    // signalled yet, where WaitOne(0) checks without blocking; otherwise it goes
                    // straight to Cancelled, and polling below still follows.
                    if (_state.PromoteIf(s => (CancelRequestEvent.WaitOne(0, false) == false), StateProcessing) == false)
                    {
                        _state.Promote(StateCancelled);
                    }
                }
                _firstRun = false;
                if (!_firstRun)
                {
                    // False means no final response yet; returning without setting the complete
                    // event keeps the executor queued for the next pass.
                    done = DoIterationIntern();
                    // now we are completely done...
                    if (done == false)
                    {
                        // don't leave...
                        return done;
                    }
                    // Reached only when DoIterationIntern returned true without throwing, which
                    // happens on Processed; Failed and Cancelled arrive as exceptions instead.
                    _state.Promote(StateProcessed);
                }
            }
            catch (CancellationException ue)
            {
                // Cancellation and thread abort both end the executor as Cancelled.
                done = true;
                _state.Promote(StateCancelled);
            }
            catch (ThreadAbortException tae)
            {
                done = true;
                _state.Promote(StateCancelled);
            }
            catch (Exception ex)
            {
                // Other exceptions, including ExecutionFailedException from a Failed response, end
                // as Failed; the override below keeps the two expected exception types out of the
                // base handler.
                HandleUnhandledException(ex);
                done = true;
                _state.Promote(StateFailed);
            }
            finally
            {
                if (done)
                {
                    // Set once the executor is done by any route, so waiters are released whether
                    // it succeeded, failed or was cancelled.
                    _completeEvent.Set();
                }
            }
            return done;
        }


        /// <summary>
        /// Reports to the base class whether this executor runs with the ThreadPool strategy.
        /// </summary>
        protected override bool UseThreadPool
        {
            get
            {
                return _executionStrategy == Strategy.ThreadPool;

            }
        }

        /// <summary>
        /// One non-blocking poll: it sleeps 100 ms and returns false unless the response has
        /// changed to a final state. Every path returns or breaks on the first pass of the loop.
        /// </summary>
        protected bool DoIterationIntern()
        {
            bool run = true, failed = false, cancelled = false, successFinished = false;
            while (run)
            {
                try
                {
                    Sleep(100);
                    if (action.Response.IsChanged == true)
                    {

                        // A change to any other state leaves successFinished false, so false is
                        // returned and the executor waits for the next pass.
                        switch (action.Response.GetCurrentAndAcceptChanges().State)
                        {
                            case CpActionState.Cancelled:
                                cancelled = true;
                                run = false;
                                // successFinished means a final state was seen, not that the
                                // action succeeded; it is also set for Cancelled and Failed.
                                successFinished = true;
                                break;
                            case CpActionState.Processed:
                                run = false;
                                successFinished = true;
                                break;
                            case CpActionState.Failed:
                                run = false;
                                failed = true;
                                successFinished = true;
                                break;
                        }
                        if (!successFinished)
                        {
                            return false;
                        }
                        break;
                    }
                    return false;
                }
                catch (CancellationException ce)
                {
                    // A CancellationException while polling forwards the cancel to the ticket as
                    // creator-driven and leaves successFinished false, so the action is not
                    // deleted and false is returned.
                    Logger.LogMessage("[Action cancelling] ID={0}", action.Ticket.Current.ID);
                    action.Ticket.Current.RequestCancel(CpCancellationReason.CreatorDriven);
                    break;
                }
            }
            Logger.LogMessage("[Action delete] ID={0}", action.Ticket.Current.ID);

            if (successFinished)
            {
                // The action is removed from the pool, if one exists, before any outcome exception
                // is thrown, so it is deleted on every final state.
                QUARORIO.PrnShared.Common.Db.CpActionPoolSingleton.Pool?.Delete(action);
                if (failed)
                {
                    throw new ExecutionFailedException();
                }
                else if (cancelled)
                {
                    // If this side is already cancelling or cancelled, the Cancelled response is
                    // reported as a plain CancellationException; otherwise
                    // ServiceSideCancelException marks a cancel that started on the service side.
                    if (_state.CurrentState == CpActionState.Cancelling || _state.CurrentState == CpActionState.Cancelled)
                    {
                        throw new CancellationException();
                    }
                    throw new ServiceSideCancelException();
                }
            }
            return successFinished;
        }


        #region [ThreadMethod] Execute
        /// <summary>
        /// Thread-pool form of the same logic: it polls every 100 ms until a final state arrives,
        /// deletes the action, and throws for Failed or Cancelled, so returning normally means
        /// Processed.
        /// </summary>
        protected override void Execute()
        {
            bool run = true, failed = false, cancelled = false;
            while (run)
            {
                try
                {
                    Sleep(100);
                    if (action.Response.IsChanged == true)
                    {
                        switch (action.Response.GetCurrentAndAcceptChanges().State)
                        {
                            case CpActionState.Cancelled:
                                cancelled = true;
                                run = false;
                                break;
                            case CpActionState.Processed:
                                run = false;
                                break;
                            case CpActionState.Failed:
                                run = false;
                                failed = true;
                                break;
                        }
                    }
                }
                catch (CancellationException ce)
                {
                    // Unlike DoIterationIntern, the loop goes on after forwarding the cancel and
                    // waits for the response to report the resulting state.
                    Logger.LogMessage("[Action cancelling] ID={0}", action.Ticket.Current.ID);
                    action.Ticket.Current.RequestCancel(CpCancellationReason.CreatorDriven);
                }
            }
            Logger.LogMessage("[Action delete] ID={0}", action.Ticket.Current.ID);
            // remove from actionPool Table ...
            QUARORIO.PrnShared.Common.Db.CpActionPoolSingleton.Pool?.Delete(action);
            if (failed)
            {
                throw new ExecutionFailedException();
            }
            if (cancelled)
            {
                if (_state.CurrentState == CpActionState.Cancelling || _state.CurrentState == CpActionState.Cancelled)
                {
                    throw new CancellationException();
                }
                throw new ServiceSideCancelException();
            }
        }

        #endregion

        /// <summary>
        /// ServiceSideCancelException and ExecutionFailedException are expected outcomes and skip
        /// the base handling; any other exception goes to the base class.
        /// </summary>
        protected override void HandleUnhandledException(Exception ex)
        {
            switch (ex)
            {
                case ServiceSideCancelException _:
                case ExecutionFailedException _:
                    break;
                default:
                    base.HandleUnhandledException(ex);
                    break;
            }
        }


    }

    /// <summary>
    /// Process-wide poller: the constructor starts one dedicated thread that visits every queued
    /// executor about once per second.
    /// </summary>
    class CollectionExecutorOverDbBase
    {
        /// <summary>
        /// the modell element, this class is reponsible for, 
        /// provides the thread the synchronisation objects and the eveltLoop method
        /// </summary>
        private IList<ExecutorOverDbBase> _executorItemCollection = new List<ExecutorOverDbBase>();

        /// <summary>
        /// synchronsation object, to ensure our thread safety
        /// </summary>
        private object _sharedDataLock = new object();

        /// <summary>
        /// the thread which controlls the execution of all the Executors
        /// </summary>
        private Thread _collectionExecutor = null;

        /// <summary>
        /// run-cause controller, if false, the thread exits running
        /// </summary>
        private bool _run = true;

        /// <summary>
        /// Created by Instance on first use, and creating it starts the thread.
        /// </summary>
        private static CollectionExecutorOverDbBase s_instance;

        private CollectionExecutorOverDbBase()
            : base()
        {
            _run = true;
            ThreadStart colStart = new ThreadStart(Execute);
            _collectionExecutor = new Thread(colStart);
            _collectionExecutor.Start();
        }

        public static CollectionExecutorOverDbBase Instance()
        {
            if (s_instance == null)
            {
                s_instance = new CollectionExecutorOverDbBase();
            }
            return s_instance;
        }

        public void Enqueue(ExecutorOverDbBase item)
        {
            lock (_sharedDataLock)
            {
                _executorItemCollection.Add(item);
            }
        }

        public void Dequeue(ExecutorOverDbBase item)
        {
            lock (_sharedDataLock)
            {
                _executorItemCollection.Remove(item);
            }
        }

        /// <summary>
        /// Ends the loop after its current pass and blocks until the thread has finished; later
        /// calls return at once.
        /// </summary>
        public void Stop()
        {
            if (_run == false)
            {
                return;
            }
            _run = false;
            _collectionExecutor.Join();
        }

        #region [ThreadMethod] Execute
        protected void Execute()
        {
            try
            {
                QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();
                while (_run)
                {
                    // The one-second sleep comes before each pass, so a newly queued executor is
                    // first polled after up to a second, plus the 100 ms sleep inside each
                    // executor's iteration.
                    Thread.Sleep(1000);
                    IList<ExecutorOverDbBase> itemCol = null;

                    lock (_sharedDataLock)
                    {
                        // Iterating over a copy lets Enqueue and Dequeue take the lock while
                        // executors run, and lets Dequeue remove items during the foreach.
                        itemCol = new List<ExecutorOverDbBase>(_executorItemCollection);
                    }
                    foreach (ExecutorOverDbBase executor in itemCol)
                    {
                        try
                        {
                            // An executor leaves the queue only when DoIteration reports done; an
                            // exception from it is logged and the executor stays queued.
                            if (executor.DoIteration())
                            {
                                Dequeue(executor);
                            }
                        }
                        catch (Exception ex)
                        {
                            BTLogging.LogException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception outside the per-executor handler is logged and rethrown, which ends
                // the collection thread.
                BTLogging.LogException(ex);
                throw;
            }
        }

        #endregion
    }
}
