using System;

namespace QUARORIO.Tools.StateMachine
{
    public partial class Machine<MessageType, StateType, StatusType, ParamType>
    {
        public class Rule
        {
            // rule id
            private MessageType m_Id;

            // external message id
            private Message m_Message;

            // next state for events
            private StateType m_NextState;

            // status that caused state change; can be null
            private StatusType m_Status;

            // internal structures for rule action
            private RuleHandler m_Action;

            /// <summary>
            /// called if the event is fired by the state machine
            /// this method is the summary of all rule action handlers
            /// </summary>
            public event RuleHandler RuleAction;

            /// <summary>
            /// create a new message based rule inside a state
            /// this rule change the state if a defined event is fired
            /// </summary>
            /// <param name="enentId"></param> message to handle
            /// <param name="nextState"></param> next state if the message is handled
            public Rule(MessageType enentId, StateType nextState)
            {
                m_Id = enentId;
                m_NextState = nextState;
                // The status here is always the default value of StatusType, so this rule only
                // matches messages that have no status.
                m_Message = new Message(m_Id, m_Status);
            }

            /// <summary>
            /// create a new message based rule inside a state
            /// this rule change the state if a defined event is fired
            /// </summary>
            /// <param name="enentId"></param> message to handle
            /// <param name="status"></param> can be null for message without status
            /// <param name="nextState"></param> next state if the message is handled
            public Rule(MessageType enentId, StatusType status, StateType nextState)
                : this(enentId, status, nextState, null)
            {
            }

            /// <summary>
            /// create a new message based rule inside a state
            /// this rule change the state if a defined event is fired
            /// </summary>
            /// <param name="enentId"></param> message to handle
            /// <param name="status"></param> can be null for message without status
            /// <param name="nextState"></param> next state if the message is handled
            /// <param name="action"></param> method to be called, after the event is fired
            public Rule(MessageType enentId, StatusType status, StateType nextState, RuleHandler action)
            {
                m_Id = enentId;
                m_NextState = nextState;
                m_Status = status;
                m_Message = new Message(m_Id, m_Status);

                if (action != null)
                {
                    m_Action = action;
                    // The action is also kept in m_Action so that FreeEvents can detach this one
                    // handler later.
                    RuleAction += action;
                }
            }

            /// <summary>
            /// called, if the event is fired by the state machine
            /// </summary>
            /// <param name="message"></param>
            internal void FireAction(Message message)
            {
                if (RuleAction != null)
                    RuleAction(message);
            }

            //
            // properties
            //

            /// <summary>
            /// defines the event id for the state rule
            /// if this event appears, the rule action will be inspected
            /// and the state of the state machine may change
            /// </summary>
            public MessageType Id
            {
                get
                {
                    return m_Id;
                }
                // Changing Id or Status after the rule is in a State does not update that State's
                // dictionary key; assign State.Rules again to rebuild it.
                set
                {
                    m_Id = value;
                }
            }

            /// <summary>
            /// defines the next state of the state machine
            /// if the defined event is fired by the state machine
            /// this member depends on the current state or the state basis rule
            /// </summary>
            public StateType NextState
            {
                get
                {
                    return m_NextState;
                }
                set
                {
                    m_NextState = value;
                }
            }

            public StatusType Status
            {
                get
                {
                    return m_Status;
                }
                set
                {
                    m_Status = value;
                }
            }
            /// <summary>
            /// removes all standard events handler(currently Action()) from the rule
            /// this is used internally, when the rule will be destroyed, not by the StateMachine client
            /// </summary>
            internal void FreeEvents()
            {
                if (m_Action != null)
                    RuleAction -= m_Action;
            }
        }
    }
}
