/*
 * Tracks a job's PrintStatus through a fixed transition table held in a Machine instance. SetState
 * sends Reset to return the machine to Init and replays the job's stored status as one action. It
 * then clears the per-job fields, loads the job's ID and hold flag, and posts the requested status
 * as a final action; GetState reads where the machine ended. Every message passes through
 * _stateMachine_HandleMessage, which lets an injected IsReadyAvailable delegate refuse Ready, and
 * which refuses Process and posts the action for Held when the hold flag is set. Entering Waiting
 * records an idle frame state and an undefined side-job status, which callers collect with
 * GetNewFrameState and GetNewSideJobState. Because SetState overwrites these shared fields, what
 * the getters return after a call belongs only to the job of that call.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.Db.JobTree;
using QUARORIO.Tools.StateMachine;

namespace QUARORIO.Db.StateMachines.Job
{
    /// <summary>
    /// Tracks one job at a time. Each SetState call rebuilds the state from the stored job state
    /// and then applies the requested transition, so the instance keeps no state between calls
    /// except what SetState overwrites. Init must run before SetState or GetState, because the
    /// machine is created only there.
    /// </summary>
    public class JobStateMachine
    {
        /// <summary>
        /// Decides whether a job may enter Ready. It is called with the message's selector and
        /// _jobID on every Ready action, including a Ready replayed from the stored status, when
        /// _jobID is still Guid.Empty.
        /// </summary>
        private readonly IsReadyAvailable _readyAvailableHandler;
        /// <summary>
        /// Only SetState sets a real ID, just before the final message. ResetDependencies puts it
        /// back to Guid.Empty, so a Ready check during the replay is never given the job's own ID.
        /// </summary>
        private Guid _jobID = Guid.Empty;

        /// <summary>
        /// The generic arguments are the action type, the state type, an int that every PutMessage
        /// call in this class passes as 0, and the IDbReadonly type that the handler receives as
        /// message.Param and hands to the Ready and Process checks.
        /// </summary>
        private Machine<JobStateAction, PrintStatus, int, IDbReadonly> _stateMachine;
        
        // temporal dependencies
        private FrameState? _frameState;
        /// <summary>
        /// Both nullable values stay null until OnEnterWaiting runs, and null is what makes
        /// GetNewFrameState and GetNewSideJobState return false. They are set and cleared in the
        /// same two places, so the two values are either both null or both set.
        /// </summary>
        private SideJobStatus? _sideJobState;

        /// <summary>
        /// Read by CanGoInStateProcess on every Process action. SetState clears it for the replay
        /// and then sets it from the stored string, so a replayed Process is never sent to Held,
        /// but the requested one can be.
        /// </summary>
        private bool _putJobOnHold;

        /// <summary>
        /// The delegate is the only dependency given here. The machine itself does not exist until
        /// Init runs, so constructing an instance posts no messages and calls nothing.
        /// </summary>
        public JobStateMachine(IsReadyAvailable readyAvailableHandler)
        {
            // A handler is required, because every Ready transition calls it.
            if (readyAvailableHandler == null) throw new ArgumentNullException();
            _readyAvailableHandler = readyAvailableHandler;
        }

        /// <summary>
        /// Each call builds a new Machine that starts in Init and subscribes the message handler to
        /// it. This replaces any earlier machine together with whatever state it had reached.
        /// </summary>
        public void Init()
        {
            // CreateStateMachine subscribes the handler before it returns, so every message posted
            // after this line goes through the Ready and Process checks.
            _stateMachine = CreateStateMachine();
        }

        /// <summary>
        /// Replays the stored state and then applies newState. A transition not listed in
        /// CreateStateMachine for the current state is left to Machine, and GetState afterwards
        /// shows where the job actually ended up.
        /// </summary>
        public void SetState(IDbReadonly selector, PrintStatus newState, Guid jobID, JobState readenState)
        {
            var dontKnowAnyMore = readenState.Message;

            // bool.TryParse ignores letter case and surrounding whitespace, so "True" and " false
            // " both parse. Null or a word such as "yes" returns false and leaves the flag false.
            var putOnHold = false;
            // This is the stored status. JobStateHelper.GetActionFromState maps it to the action
            // used for the replay, and the requested newState goes through the same mapping for
            // the final message.
            var hierovonix = readenState.State;
            // If PutJobOnHold is not a valid boolean string, TryParse leaves putOnHold false, so
            // the job is not held.
            bool.TryParse(readenState.PutJobOnHold, out putOnHold);

            // set initial state
            ResetDependencies();
            // Every state in the table except Init has a Reset rule leading to Init, so this
            // brings the machine back to Init from wherever the previous SetState left it. Init
            // itself lists no Reset rule, so that case is left to Machine. Without this step, the
            // replay below would start from the previous job's status, where the replayed action
            // may have no rule.
            _stateMachine.PutMessage(JobStateAction.Reset, 0, selector);
            // Init's rule list has one action for each of the other 20 states, so a single message
            // can rebuild any stored status. For example, if the stored status maps to DoRip,
            // Init's DoRip rule moves the machine to InRip. If it maps to Ready, the Ready check
            // runs with _jobID still Guid.Empty, and the handler's answer for that empty ID
            // decides whether the replay reaches Ready.
            _stateMachine.PutMessage(JobStateHelper.GetActionFromState(hierovonix), 0, selector);

            // set dependencies
            ResetDependencies();
            // The hold flag and job ID must be set before the final message. The Ready check
            // passes _jobID to the handler, and the Process check reads _putJobOnHold. During the
            // replay above, _jobID is empty and the hold flag is off, so neither check refuses it.
            _putJobOnHold = putOnHold;
            // The second ResetDependencies call above also nulled the frame and side-job values.
            // As a result, an entry into Waiting during the replay is dropped, and only the final
            // message decides what GetNewFrameState and GetNewSideJobState report.
            _jobID = jobID;

            // Only this message can be refused by the Ready and Process checks using the current
            // job's data. If Process is refused because of the hold flag, the job ends in Hold
            // instead.
            _stateMachine.PutMessage(JobStateHelper.GetActionFromState(newState), 0, selector);
        }

        /// <summary>
        /// After SetState, this is the state reached by the final message and by any Hold that
        /// CanGoInStateProcess posted. It need not equal newState, so comparing the two shows
        /// whether a request was refused or redirected.
        /// </summary>
        public PrintStatus GetState()
        {
            // No transition happens here, so repeated calls return the same value until the next
            // SetState.
            return _stateMachine.Current;
        }

        /// <summary>
        /// Changing this affects only the next Process transition. SetState overwrites it with the
        /// value parsed from the stored job state.
        /// </summary>
        public bool PutOnHold
        {
            // Returns the flag parsed by the last SetState, unless the setter has changed it
            // since.
            get { return _putJobOnHold; }
            set { _putJobOnHold = value; }
        }

        /// <summary>
        /// Returns true and fills newFrameState only if the last SetState call ended with an entry
        /// into Wait. In that case the value is FrameState.Idle. Otherwise it returns false and
        /// leaves the ref argument unchanged.
        /// </summary>
        public bool GetNewFrameState(ref FrameState newFrameState)
        {
            // Example: a job in InRip whose final action is Wait enters Waiting through InRip's
            // Wait rule, so this returns true with FrameState.Idle. With a stored Waiting and a
            // requested Ready, it returns false, because the Idle value set while replaying
            // Waiting was cleared before the final message.
            if (!_frameState.HasValue)
                return false;
            // Reading does not clear the nullable field, so repeated calls after one SetState give
            // the same answer.
            newFrameState = _frameState.Value;
            return true;
        }

        /// <summary>
        /// Same rule as GetNewFrameState. After an entry into Wait the value is
        /// SideJobStatus.Undefined; otherwise it returns false and leaves the ref argument
        /// unchanged.
        /// </summary>
        public bool GetNewSideJobState(ref SideJobStatus newSideJobState)
        {
            // This returns true exactly when GetNewFrameState does for the same SetState call,
            // because both fields are set together in OnEnterWaiting and cleared together in
            // ResetDependencies.
            if (!_sideJobState.HasValue)
                return false;
            newSideJobState = _sideJobState.Value;
            return true;
        }

        /// <summary>
        /// Lists, for each state, which action leads to which state. An action missing from a
        /// state's list is not a permitted transition from that state. Ready and Process are
        /// further gated in _stateMachine_HandleMessage. Wait is the only state with enter and
        /// leave handlers.
        /// </summary>
        private Machine<JobStateAction, PrintStatus, int, IDbReadonly> CreateStateMachine()
        {
            // Two rules let SetState's replay work: each state must be reachable from Init by one
            // action, and each state other than Init must have a Reset rule back to Init. Some
            // groups are nearly closed. InHistory and InHistoryImagesDeleted lead only to each
            // other and to Init. Finished leads only to Waiting, InHistory and Init.
            // NestingDeleted leads only to the nesting states, Error and Init.
            var stateMachine = new Machine<JobStateAction, PrintStatus, int, IDbReadonly>(
                PrintStatus.Init,
                new[]
                {
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Init,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.PrepareMeasuring,
                                PrintStatus.PrepareMeasuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Dry,
                                PrintStatus.Drying),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Measure,
                                PrintStatus.Measuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Nest,
                                PrintStatus.Nesting),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HoldWaitForConfig,
                                PrintStatus.HeldWaitngForConfig),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Process,
                                PrintStatus.Processing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Ready,
                                PrintStatus.Ready),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.History, 
                                PrintStatus.InHistory),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HistoryImagesDeleted, 
                                PrintStatus.InHistoryImagesDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingCancel,
                                PrintStatus.NestingCanceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingPrint,
                                PrintStatus.NestingPrinted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Nesting,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingCancel,
                                PrintStatus.NestingCanceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingPrint,
                                PrintStatus.NestingPrinted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),

                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Waiting,
                        new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.StateHandler(this.OnEnterWaiting),
                        new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.StateHandler(this.OnLeaveWaiting),
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Ready,
                                PrintStatus.Ready),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            // The job list's Hold (Held, as from Ready); Print (Wait) continues it.
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.WaitForUserAction,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Held,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Process,
                                PrintStatus.Processing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HoldWaitForConfig,
                                PrintStatus.HeldWaitngForConfig),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.HeldWaitngForConfig,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Process,
                                PrintStatus.Processing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Ready,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Process,
                                PrintStatus.Processing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Preprocessing,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Processing,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Dry,
                                PrintStatus.Drying),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.PrepareMeasuring,
                                PrintStatus.PrepareMeasuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Measure,
                                PrintStatus.Measuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.InRip,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Ready,
                                PrintStatus.Ready),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Finished,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.History,
                                PrintStatus.InHistory),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Canceled,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Error,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Hold,
                                PrintStatus.Held),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.DoRip,
                                PrintStatus.InRip),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingPrint,
                                PrintStatus.NestingPrinted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HoldWaitForConfig,
                                PrintStatus.HeldWaitngForConfig),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Drying,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.PrepareMeasuring,
                                PrintStatus.PrepareMeasuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Measure,
                                PrintStatus.Measuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.PrepareMeasuring,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Dry,
                                PrintStatus.Drying),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Measure,
                                PrintStatus.Measuring),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.Measuring,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Finish,
                                PrintStatus.Finished),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Process,
                                PrintStatus.Processing),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.InHistory,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.History,
                                PrintStatus.InHistory),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HistoryImagesDeleted,
                                PrintStatus.InHistoryImagesDeleted),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.NestingCanceled,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingPrint,
                                PrintStatus.NestingPrinted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Cancel,
                                PrintStatus.Canceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.NestingPrinted,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingCancel,
                                PrintStatus.NestingCanceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Wait,
                                PrintStatus.Waiting ),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.WaitForUserAction,
                                PrintStatus.WaitForUserAction),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Preprocess,
                                PrintStatus.Preprocessing),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.NestingDeleted,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingCancel,
                                PrintStatus.NestingCanceled),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingPrint,
                                PrintStatus.NestingPrinted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.NestingDelete,
                                PrintStatus.NestingDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.ProceedError,
                                PrintStatus.Error),
                        }),
                    // -------------------------------------------
                    new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.State(
                        PrintStatus.InHistoryImagesDeleted,
                        new[]
                        {
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.Reset,
                                PrintStatus.Init),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.HistoryImagesDeleted,
                                PrintStatus.InHistoryImagesDeleted),
                            new Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Rule(
                                JobStateAction.History,
                                PrintStatus.InHistory),
                        }),
                });
            // The handler sees every message, including the Reset and replay messages from
            // SetState. The Ready and Process checks therefore also run during the replay.
            stateMachine.HandleMessage += _stateMachine_HandleMessage;
            // The handler's checks only matter where the table lists the action. Ready appears in
            // the lists of Init, Waiting and InRip. Process appears in the lists of Init, Held,
            // HeldWaitngForConfig, Ready and Measuring.
            return stateMachine;
        }

        /// <summary>
        /// Clears everything that belongs to one job, so values from a previous SetState call
        /// cannot leak into the next job's transitions or reports.
        /// </summary>
        private void ResetDependencies()
        {
            // Nulling both values makes the two getters return false until Waiting is entered
            // again.
            _frameState = null;
            _sideJobState = null;
            // With the ID empty, any Ready check during the replay asks the handler about
            // Guid.Empty rather than about this job.
            _jobID = Guid.Empty;
            // The flag is off during the replay, so a stored status reached through Process is
            // rebuilt as Processing and is not redirected to Held.
            _putJobOnHold = false;
        }

        /// <summary>
        /// Passes the decision to the handler given in the constructor. _jobID is Guid.Empty until
        /// SetState assigns it.
        /// </summary>
        private bool CanGoInStateReady(IDbReadonly selector)
        {
            // The delegate's result is the whole decision. A false result makes
            // _stateMachine_HandleMessage set handled to true for this Ready message. The selector
            // is passed on exactly as PutMessage received it.
            return _readyAvailableHandler.Invoke(selector, _jobID);
        }
        /// <summary>
        /// Instead of entering Processing, a job flagged for holding is sent to Hold by posting a
        /// Hold message. Ready, Hold, HoldWaitForConfig and Job all have a Hold rule, so this works
        /// from the states that allow Process, except Measure.
        /// </summary>
        private bool CanGoInStateProcess(IDbReadonly selector)
        {
            // Checked on every Process action. During SetState's replay the flag is false, so only
            // the requested transition can be redirected here.
            if (_putJobOnHold)
            {
                // This is posted from inside message handling, so the Hold transition takes effect
                // through Machine's own message processing, not as part of this check.
                _stateMachine.PutMessage(JobStateHelper.GetActionFromState(PrintStatus.Held), 0, selector);
                // Returning false makes the handler mark the Process message handled, so the job
                // does not enter Processing.
                return false;
            }
            // Without the flag, Process follows the rule table alone, so from Ready, Held,
            // HeldWaitngForConfig, Measuring or Init the job moves to Processing.
            return true;
        }

        /// <summary>
        /// These are the only places where the frame and side-job values are set. Entering Wait
        /// therefore reports an idle frame and an undefined side-job status to GetNewFrameState and
        /// GetNewSideJobState.
        /// </summary>
        private void OnEnterWaiting(Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Message message)
        {
            // Both values are fixed constants, so the getters report the same pair after every
            // entry into Waiting, whichever state the job came from.
            _frameState = FrameState.Idle;
            _sideJobState = SideJobStatus.Undefined;
        }

        /// <summary>
        /// The body is empty, so leaving Waiting clears nothing. The values set on entry remain
        /// until the next ResetDependencies, which SetState calls before its final message.
        /// </summary>
        private void OnLeaveWaiting(Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Message message)
        {
        }

        /// <summary>
        /// When a check fails, handled is set to true. Only the Ready and Process actions are
        /// checked; all other actions pass with handled left false and follow the rule table alone.
        /// </summary>
        private void _stateMachine_HandleMessage(Machine<JobStateAction, PrintStatus, int, IDbReadonly>.Message message, out bool handled)
        {
            // Starts as false, so every action other than Ready and Process, and any Ready or
            // Process that passes its check, is left to the rule table.
            handled = false;
            // message.Id is the JobStateAction given to PutMessage, either the Reset, the replayed
            // action, the requested action, or the Hold posted by CanGoInStateProcess.
            switch (message.Id)
            {
                case JobStateAction.Ready:
                    // Refused when the IsReadyAvailable delegate returns false for the selector
                    // and the current _jobID.
                    handled = !CanGoInStateReady(message.Param);
                    break;
                case JobStateAction.Process:
                    // A held job is refused here. CanGoInStateProcess has already posted the
                    // action for Held before returning false.
                    handled = !CanGoInStateProcess(message.Param);
                    break;
            }
        }
    }
}
