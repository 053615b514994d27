/*
 * Keeps a process-wide reference to the action pool and a lazily created DbSyncThread that
 * repeatedly runs a DoRegularWork handler on its own named thread, about every 100 ms. The
 * thread's lifecycle is a ChangeableState limited to the transitions in allowedTrans: Inactive,
 * Starting, Running, then Stopping and back to Inactive, with a Pausing and Paused detour. Stop
 * signals a ManualResetEvent that the loop polls, runs DoFinalize on the caller's thread, then
 * joins the runner. An exception thrown inside a cycle is logged and the loop continues. Any other
 * exception is handed to the UI thread of an open form. On every exit the loop stops
 * CollectionExecutorOverDbBase.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using BasicTools;
using BasicTools.Logging;

using static BasicTools.Logging.Logging;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Common.Db
{
    public static class CpActionPoolSingleton
    {
        private static CpActionPoolBase _pool = null;
        public static CpActionPoolBase Pool
        {
            get
            {
                return _pool;
            }
            set
            {
                _pool = value;
            }
        }

        private static DbSyncThread _thread = null;
        public static DbSyncThread PoolThread
        {
            get
            {
                // The thread object is created on first access and the same instance is returned
                // afterwards, but it is not started here.
                if (_thread == null)
                {
                    _thread = new DbSyncThread();
                }

                return _thread;
            }
        }

    }

    public class DbSyncThread
    {
        private delegate void ExceptionHandlerDelegate(Exception ex);

        public enum States
        {
            Inactive,
            Starting,
            Running,
            Pausing,
            Paused,
            Stopping
        }
        /// <summary>
        /// Lists the only transitions handed to the state object. There is no path from Paused to
        /// Stopping, so a stop during a pause first passes through Running.
        /// </summary>
        static private ChangeableState<States>.StateTransition[] allowedTrans = new ChangeableState<States>.StateTransition[] {
                 new ChangeableState<States>.StateTransition(States.Inactive, States.Starting), 
                 new ChangeableState<States>.StateTransition(States.Starting, States.Running), 
                 new ChangeableState<States>.StateTransition(States.Running, States.Pausing), 
                 new ChangeableState<States>.StateTransition(States.Pausing, States.Paused), 
                 new ChangeableState<States>.StateTransition(States.Paused, States.Running), 
                 new ChangeableState<States>.StateTransition(States.Running, States.Stopping), 
                 new ChangeableState<States>.StateTransition(States.Stopping, States.Inactive) 
        };


        /// <summary>
        /// Public delegate fields rather than events. DoRegularWork is invoked on the runner thread
        /// once per cycle, and DoFinalize on whichever thread calls Stop.
        /// </summary>
        public EventHandler<EventArgs> DoRegularWork;
        public EventHandler<EventArgs> DoFinalize;

        Thread runner;

        private ChangeableState<States> state = new ChangeableState<States>(allowedTrans);
        private ManualResetEvent terminationRequest = new ManualResetEvent(false);

        ~DbSyncThread()
        {
            if (terminationRequest != null)
            {
                terminationRequest.Close();
                terminationRequest = null;
            }
        }

        /// <summary>
        /// Each call creates and starts a new thread, and runner keeps only the latest one for Stop
        /// to join.
        /// </summary>
        public void Start()
        {
            runner = new Thread(new ThreadStart(run));
            runner.Name = "CpActionPool sync";
            runner.Start();
        }

        /// <summary>
        /// The event is set before DoFinalize runs, so the runner may still be executing its final
        /// cycles while the handler runs. Join then blocks until run has returned.
        /// </summary>
        public void Stop()
        {
            terminationRequest.Set();
            if (DoFinalize != null)
            {
                DoFinalize(this, EventArgs.Empty);
            }
            runner.Join();
        }

        /// <summary>
        /// Only requests the pause. The loop moves Pausing to Paused after its current cycle, so
        /// IsPaused turns true only at that point.
        /// </summary>
        public void Pause()
        {
            state.Promote(States.Pausing);
        }

        public void Continue()
        {
            state.Promote(States.Running);
        }

        public bool IsPaused
        {
            get { return state.CurrentState == States.Paused; }
        }

        public State<States> State
        {
            get { return state; }
        }

        private void run()
        {
            try
            {
                CPTypes.LanguageUtil.SetThreadLanguage();

                bool stopRequested = false;

                state.Promote(States.Starting);

                while (state.CurrentState != States.Inactive)
                {
                    try
                    {
                        if (DoRegularWork != null)
                        {
                            DoRegularWork(this, EventArgs.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex, ColorProofProductThread.DbSyncThread);
                    }

                    if (!stopRequested)
                    {
                        // A failed cycle waits as well. After a stop request the wait is skipped,
                        // so the last cycles run back to back until the state reaches Inactive.
                        stopRequested = terminationRequest.WaitOne(100);
                    }

                    // Trace of a stop: in cycle N the wait returns true and the state goes from
                    // Running to Stopping. Cycle N+1 runs DoRegularWork without waiting, moves
                    // Stopping to Inactive, and the loop ends. A stop seen during Starting first
                    // goes to Running at this line, then to Stopping.
                    state.PromoteIf(x => x == States.Starting, States.Running);
                    state.PromoteIf(x => x == States.Stopping, States.Inactive);
                    if (stopRequested)
                    {
                        state.PromoteIf(x => x == States.Running, States.Stopping);
                    }

                    // pause control 
                    if (state.CurrentState == States.Pausing)
                    {
                        state.Promote(States.Paused);

                        // While paused no work runs and the event is polled every 100 ms. Continue
                        // leaves the pause by promoting to Running. A stop request also promotes
                        // to Running, so the next pass can take the normal Stopping path.
                        while (state.CurrentState == States.Paused)
                        {
                            if (terminationRequest.WaitOne(100))
                            {
                                stopRequested = true;
                                state.PromoteIf(x => x == States.Paused, States.Running);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only by exceptions raised outside the per-cycle catch, such as those
                // from SetThreadLanguage or a state promotion. BeginInvoke posts ReThrowException
                // to the form's UI thread. Without an open form the exception is rethrown on this
                // thread.
                Control c = null;
                if (Application.OpenForms.Count > 0)
                {
                    // Arbitrarily take the first open form, so that the exception will
                    // be displayed in a message box.
                    c = Application.OpenForms[0];
                }
                
                if (c != null)
                {
                    c.BeginInvoke(new ExceptionHandlerDelegate(ReThrowException), new object[] { ex });
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // we need to call it here to force all DB-Actions to close, especially those under HUGE load that seem to be running forever and hanged
                // they should be removed from the DB and don't care about it here, even if they don't get aborted...
                CollectionExecutorOverDbBase.Instance().Stop();
            }
        }

        protected virtual void ReThrowException(Exception ex)
        {
             // Wraps the original exception as the inner exception and copies its message and
             // stack trace into the new message text.
             throw new ApplicationException("Poller thread thrown exception: " + ex.Message + ex.StackTrace, ex);
        }

        protected virtual void Dummy(Exception ex)
        {
        }

    }
}
