/*
 * Generic event data that carries the state before and after a change. Both values are fixed at
 * construction and exposed read-only through LastState and CurrentState.
 */
using System;

namespace QUARORIO.PrnShared.Common.CpAction
{
    public class StateChangedEventArgs<T> : EventArgs
    {
        T lastState;
        T currentState;

        public StateChangedEventArgs(T lastState, T currentState)
        {
            this.lastState = lastState;
            this.currentState = currentState;
        }

        public T LastState { get { return lastState; } }
        public T CurrentState { get { return currentState; } }
    }
}
