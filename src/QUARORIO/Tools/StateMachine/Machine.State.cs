using System;
using System.Collections.Generic;

namespace QUARORIO.Tools.StateMachine
{
    public partial class Machine<MessageType, StateType, StatusType, ParamType>
    {
        public class State 
        {
            private StateType m_Id;
            // state rules can be initialized by the constructor, but also for reset
            // of state
            public Rule[] Rules
            {
                get
                {
                    // Returns a new array on each call, so changes to the array do not affect the
                    // rules of the state.
                    Rule[] values = new Rule[m_Rules.Count];
                    int i = 0;
                    foreach (Rule rule in m_Rules.Values)
                    {
                        values[i] = rule;
                        i++;
                    }
                    return values;
                }
                set
                {
                    // Rules that share Id and Status are collapsed; the last one wins.
                    m_Rules.Clear();
                    foreach (Rule rule in value)
                    {
                        m_Rules[new Message(rule.Id, rule.Status)] = rule;
                    }
                }
            }
            private StateHandler m_Enter;
            private StateHandler m_Exit;

            /// <summary>
            /// called if the state is enter (during the transition)
            /// </summary>
            public event StateHandler Enter;
            
            /// <summary>
            /// called if the state is left(during the transition)
            /// </summary>
            public event StateHandler Exit;

            /// <summary>
            /// every state has got rules-definitions, that defined the next state
            /// the events(status and character) are defined here for reference
            /// attention: any memberfield can be NULL! 
            /// </summary>
            /// <param name="id"></param>
            /// <param name="rules"></param>
            public State(StateType id, params Rule[] rules)
                : this(id, null, null, rules)
            {
            }

            /// <summary>
            /// This initializer is replaced by the constructor, which creates a new dictionary.
            /// </summary>
            private Dictionary<Message, Rule> m_Rules=new Dictionary<Message, Rule>();

            /// <summary>
            /// every state has got rules-definitions, that defined the next state
            /// the events(status and character) are defined here for reference
            /// attention: a rules-definition with a null enter or/and exit handler is possible
            /// </summary>
            /// <param name="id"></param>
            /// <param name="rules"></param>
            public State(StateType id, StateHandler enter, StateHandler exit, params Rule[] rules)
            {
                m_Rules = new Dictionary<Message, Rule>();
                m_Id = id;
                foreach (Rule rule in rules)
                {
                    // Rules with equal Id and Status overwrite each other, so only the last one of
                    // each pair is kept, without an error.
                    m_Rules[new Message(rule.Id, rule.Status)] = rule;
                }
                // set event handlers for init purpose only - you can't get it from member
                if (enter != null)
                {
                    m_Enter = enter;
                    // The handler is also kept in m_Enter so that FreeEvents can remove it.
                    Enter += enter;
                }
                if (exit != null)
                {
                    m_Exit = exit;
                    Exit += exit;
                }
            }

            /// <summary>
            /// called after the state machine transition and the state has changed
            /// should only be called by the state machine
            /// only the transition state should listen to this method otherwise
            /// it's called too many times
            /// </summary>
            /// <param name="message"></param>
            internal void FireEnter(Message message)
            {
                if (Enter != null)
                    Enter(message);
            }

            /// <summary>
            /// called after the state machine transition and before the state may change
            /// should only be called by the state machine when an event is fired from the outside
            /// only the source state should listen to this method otherwise
            /// it's called too many times
            /// </summary>
            /// <param name="message"></param>
            internal void FireExit(Message message)
            {
                if (Exit != null)
                    Exit(message);
            }

            /// <summary>
            /// called by the state machine, if an external event is fired
            /// the event can already have a status
            /// </summary>
            /// <param name="message"></param>
            internal StateType HandleMessage(Message message)
            {
                if (m_Rules.ContainsKey(message))
                {
                    Rule rule = m_Rules[message];
                    // The rule action runs before the machine changes state, so it runs before
                    // Exit of the current state and Enter of the next.
                    rule.FireAction(message);
                    return rule.NextState;
                }
                // Returning the own Id means there was no matching rule; the machine then sees no
                // change and fires no Exit or Enter.
                return Id;
            }

            /// <summary>
            /// the identifier of the state machine state
            /// </summary>
            public StateType Id
            {
                get
                {
                    return m_Id;
                }
                // Changing Id after the machine was built does not change the dictionary key under
                // which the machine holds this state.
                set
                {
                    m_Id = value;
                }
            }

            /// <summary>
            /// removes all standard events handler(currently Action()) from the state
            /// this is used internally, when the state will be destroyed, not by the StateMachine client
            /// </summary>
            internal void FreeEvents()
            {
                if (m_Enter != null)
                    Enter -= m_Enter;
                if (m_Exit!=null)
                    Exit -= m_Exit;
                foreach (Rule rule in m_Rules.Values)
                {
                    rule.FreeEvents();
                }
            }
        }
    }
}
