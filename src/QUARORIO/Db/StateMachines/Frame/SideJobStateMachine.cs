/*
 * Tracks the status of a side job by rebuilding a small state machine's position on every change
 * and reporting a print status when the change lands in ReadyForPrint or Error. The helper turns
 * any status into the action whose rule leads into it. This lets SetState replay the stored
 * status, read through the supplied delegate, from Initial. SetState then clears the pending print
 * status and applies the action for the requested status. Enter callbacks on ReadyForPrint and
 * Error write the shared print-status field that GetNewJobState reads afterwards.
 */
using System;
using System.Data;

using QUARORIO.CPTypes;
using QUARORIO.Tools.StateMachine;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Db.StateMachines.Frame
{
    internal class SideJobStatusHelper
    {
        /// <summary>
        /// Returns the action whose rule in the transition table leads into the given status.
        /// Sending that action therefore moves the machine to the status, with Initial mapping to
        /// Reset.
        /// </summary>
        public static SideJobStatusAction GetActionFromState(SideJobStatus state)
        {
            switch (state)
            {
                case SideJobStatus.Initial:
                    return SideJobStatusAction.Reset;
                case SideJobStatus.ReadingCutInformation:
                    return SideJobStatusAction.ReadCutInformation;
                case SideJobStatus.ReadyForPrint:
                    return SideJobStatusAction.Print;
                case SideJobStatus.Error:
                    return SideJobStatusAction.ProceedError;
                case SideJobStatus.Closed:
                    return SideJobStatusAction.Close;
                case SideJobStatus.Canceled:
                    return SideJobStatusAction.Cancel;
                case SideJobStatus.Held:
                    return SideJobStatusAction.Hold;
                // Unknown values fall back to ProceedError, which the table routes to Error from
                // Initial, ReadingCutInformation, ReadyForPrint and Held.
                default:
                    return SideJobStatusAction.ProceedError;
            }
        }
    }

    /// <summary>
    /// The machine's position is rebuilt on each SetState from the stored status rather than
    /// trusted from the previous call.
    /// </summary>
    public class SideJobStateMachine
    {
        /// <summary>
        /// Reads the stored status of the side job for a frame ID; SetState replays the machine to
        /// that status before applying the change.
        /// </summary>
        private readonly JobTree.GetCurrentSideJobStatus _currentSideJobHandler;
        private readonly Machine<SideJobStatusAction, SideJobStatus, int, int> _stateMachine;
        /// <summary>
        /// Set only by the ReadyForPrint and Error enter callbacks and cleared before each
        /// requested transition; null means the last SetState produced no print status.
        /// </summary>
        private PrintStatus? _jobState;

        public SideJobStateMachine(JobTree.GetCurrentSideJobStatus currentSideJobHandler)
        {
            // A null delegate is rejected up front because SetState calls it on every change.
            if (currentSideJobHandler == null)
            {
                throw new ArgumentNullException();
            }

            _currentSideJobHandler = currentSideJobHandler;

            _stateMachine = InitStateMachine();
        }

        /// <summary>
        /// Example: stored ReadyForPrint, requested Error. Reset, then Print, puts the machine in
        /// ReadyForPrint, and its callback sets Ready. ResetDependencies clears that. ProceedError
        /// then enters Error and sets Error, which GetNewJobState returns. If the requested action
        /// has no rule from the replayed status, such as Print from Error, the outcome depends on
        /// how Machine treats an unmatched message.
        /// </summary>
        public void SetState(IDbReadonly selector, SideJobStatus newState, Guid frameID)
        {
            SideJobStatus oldState = _currentSideJobHandler(selector, frameID);

            // Reset goes first because every state except Initial has a Reset rule back to
            // Initial, so the replay starts from a known point; Initial lists no Reset rule of its
            // own.
            _stateMachine.PutMessage(SideJobStatusAction.Reset);
            // Initial has a direct rule to every other status, so one action replays the stored
            // status; a stored Initial maps to Reset again.
            _stateMachine.PutMessage(SideJobStatusHelper.GetActionFromState(oldState));

            // Cleared between the replay and the requested transition so that a print status
            // raised by replaying ReadyForPrint or Error is not reported as the result. Without
            // this, going from a stored Error to Closed would still report Error.
            ResetDependencies();

            _stateMachine.PutMessage(SideJobStatusHelper.GetActionFromState(newState));
        }

        /// <summary>
        /// Returns the position reached by the last SetState, or Initial if none has run since
        /// construction.
        /// </summary>
        public SideJobStatus GetState()
        {
            return _stateMachine.Current;
        }

        /// <summary>
        /// Returns false and leaves the ref argument as passed unless the last SetState ended by
        /// entering ReadyForPrint or Error; otherwise copies that status out.
        /// </summary>
        public bool GetNewJobState(ref PrintStatus newJobState)
        {
            if (!_jobState.HasValue)
            {
                return false;
            }

            newJobState = _jobState.Value;
            return true;
        }

        /// <summary>
        /// Transition table. Reset can reach every other state. Closed and Canceled can only go back
        /// to Reset. Error can only reach Reset or Closed.
        /// </summary>
        private Machine<SideJobStatusAction, SideJobStatus, int, int> InitStateMachine()
        {
            // One State per status with its allowed action-to-status rules. ReadyForPrint and
            // Error also get enter and leave callbacks, and their enter callbacks are the only
            // writers of a non-null _jobState.
            var states = new Machine<SideJobStatusAction, SideJobStatus, int, int>.State[]
                {
                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.Initial,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.ReadCutInformation, SideJobStatus.ReadingCutInformation),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Hold, SideJobStatus.Held),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.ProceedError, SideJobStatus.Error),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Cancel, SideJobStatus.Canceled),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Close, SideJobStatus.Closed),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Print, SideJobStatus.ReadyForPrint)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(
                        SideJobStatus.ReadingCutInformation,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Print, SideJobStatus.ReadyForPrint),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Hold, SideJobStatus.Held),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.ProceedError, SideJobStatus.Error),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Cancel, SideJobStatus.Canceled),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Close, SideJobStatus.Closed)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.ReadyForPrint,
                            OnEnterReadyToPrint,
                            OnLeaveReadyToPrint,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Hold, SideJobStatus.Held),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.ProceedError, SideJobStatus.Error),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Cancel, SideJobStatus.Canceled),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Close, SideJobStatus.Closed)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.Held,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.ProceedError, SideJobStatus.Error),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Cancel, SideJobStatus.Canceled),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Close, SideJobStatus.Closed)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.Closed,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.Canceled,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial)),

                    new Machine<SideJobStatusAction, SideJobStatus, int, int>.State(SideJobStatus.Error,
                            OnEnterError,
                            OnLeaveError,
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Reset, SideJobStatus.Initial),
                            new Machine<SideJobStatusAction, SideJobStatus, int, int>.Rule(
                                SideJobStatusAction.Close, SideJobStatus.Closed))
                };

            // Create the state machine itself
            var stateMachine = new Machine<SideJobStatusAction, SideJobStatus, int, int>(
                                        SideJobStatus.Initial, states);

            // The machine starts in Initial; any later position comes only from messages sent by
            // SetState.
            return stateMachine;
        }

        private void ResetDependencies()
        {
            _jobState = null;
        }

        /// <summary>
        /// Fires on every entry into Error, including the replay inside SetState, which is why
        /// SetState clears the value after replaying.
        /// </summary>
        private void OnEnterError(Machine<SideJobStatusAction, SideJobStatus, int, int>.Message message)
        {
            _jobState = PrintStatus.Error;
        }
        /// <summary>
        /// Nothing happens on leaving; _jobState is cleared only by ResetDependencies.
        /// </summary>
        private void OnLeaveError(Machine<SideJobStatusAction, SideJobStatus, int, int>.Message message) { }

        /// <summary>
        /// Marks the job ready on entering ReadyForPrint, which the table reaches directly from
        /// Initial or ReadingCutInformation.
        /// </summary>
        private void OnEnterReadyToPrint(Machine<SideJobStatusAction, SideJobStatus, int, int>.Message message)
        {
            _jobState = PrintStatus.Ready;
        }
        private void OnLeaveReadyToPrint(Machine<SideJobStatusAction, SideJobStatus, int, int>.Message message) { }
    }
}
