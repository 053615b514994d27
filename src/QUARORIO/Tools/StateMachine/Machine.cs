using System;
using System.Collections.Generic;

namespace QUARORIO.Tools.StateMachine
{
    public partial class Machine<MessageType, StateType, StatusType, ParamType>: IDisposable
    {
        private StateType _current;
        /// <summary>
        /// Maps each state id to its unique definition; the constructor rejects duplicate ids.
        /// </summary>
        private readonly IDictionary<StateType, State> _states;
        
        /// <summary>
        /// invoked before the message is handled by the state machine
        /// if the handled parameter is set to true, this message won't be handled by the current state
        /// this can be used to execute commands commands, that seem to be not a part of the workflow
        /// (s.a. mail job notification processing)
        /// </summary>
        public event MachineHandler HandleMessage;

        /// <summary>
        /// init the state machine
        /// every state has got some rules to define the next state
        /// </summary>
        /// <param name="initState"></param>
        /// <param name="states"></param>
        public Machine(StateType initState, State[] states)
        {
            _states = new Dictionary<StateType, State>();
            foreach (State state in states)
            {
                if (_states.ContainsKey(state.Id))
                    throw new Exception(string.Format("duplicate state in state machine definition for state:{0}",state.Id.ToString()));
                _states.Add(state.Id, state);
            }
            // initState is not checked against the states given here; an unknown id makes the
            // first PutMessage throw KeyNotFoundException.
            _current = initState;
        }

        /// <summary>
        /// change the state depending on the input parameters and the rules of the current state
        /// use this function if there is an input message without a status or param
        /// the status and param are ignored
        /// </summary>
        /// <param name="message"></param>
        public void PutMessage(MessageType message)
        {
            Message realMessage = new Message(message);
            PutMessage(realMessage);
        }

        /// <summary>
        /// change the state depending on the input parameters and the rules of the current state
        /// use this function if there is an input message with a status but without any param
        /// the param is ignored
        /// </summary>
        /// <param name="message"></param>
        /// <param name="status"></param>
        public void PutMessage(MessageType message, StatusType status)
        {
            Message realMessage = new Message(message, status);
            PutMessage(realMessage);
        }

        /// <summary>
        /// change the state depending on the input parameters and the rules of the current state
        /// use this function if there is an input message with a status and a param
        /// </summary>
        /// <param name="realMessage"></param>
        public void PutMessage(Message realMessage)
        {
            // Throws KeyNotFoundException if _current has no state definition, for example after
            // Current was set to an unknown id.
            State current = _states[_current];
            bool handled = false;
            
            // process it in anyways - no matter if state changes or not!
            if (HandleMessage != null)
                HandleMessage(realMessage, out handled);
            
            if (!handled)
            {
                StateType nextState = current.HandleMessage(realMessage);
                // Convert to int for C++ enum
                if (Convert.ToInt32(nextState) != Convert.ToInt32(_current))
                {
                    // Exit runs on the old state before _current changes and Enter runs on the new
                    // state after, so both handlers see the state they belong to.
                    _states[_current].FireExit(realMessage);
                    _current = nextState;
                    // The next state must be a key in _states; otherwise this throws after
                    // _current has already changed and after Exit has run.
                    _states[_current].FireEnter(realMessage);
                }
            }
        }

        /// <summary>
        /// change the state depending on the input parameters and the rules of the current state
        /// use this function if there is an input message with a status and a param
        /// </summary>
        /// <param name="message"></param>
        /// <param name="status"></param>
        /// <param name="param"></param>
        public void PutMessage(MessageType message, StatusType status, ParamType param)
        {
            Message realMessage = new Message(message, status, param);
            PutMessage(realMessage);
        }

        /// <summary>
        /// Unlike PutMessage this ignores the rules and moves to nextState directly, unless the
        /// HandleMessage event marks the message as handled.
        /// </summary>
        public void SetState(Message message, StateType nextState)
        {
            StateType newState = nextState;
            bool handled = false;
            // process it in anyways - no matter if state changes or not!
            if (HandleMessage != null)
                HandleMessage(message, out handled);

            if (!handled)
            {
                // Convert to int for C++ enum
                if (Convert.ToInt32(newState) != Convert.ToInt32(_current))
                {
                    _states[_current].FireExit(message);
                    _current = newState;
                    _states[_current].FireEnter(message);
                }
            }
        }


        /// <summary>
        /// current state of the state machine - for inspecting the state machine state
        /// only for internal use and debugging purposes
        /// </summary>
        public StateType Current
        {
            // The setter changes the state without running Exit or Enter.
            get
            {
                return _current;
            }
            set
            {
                _current = value;
            }
        }

        /// <summary>
        /// This only removes the handlers that were passed to the constructors; handlers added
        /// later through the events stay attached.
        /// </summary>
        public void Dispose()
        {
            foreach (State state in _states.Values)
            {
                state.FreeEvents();
            }
        }

        public State this[StateType stateId]
        {
            get { return _states[stateId]; }
        }
    }
}
