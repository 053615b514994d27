/*
 * Declares the callback signatures the state machine raises for messages, rule actions and state
 * entry or exit.
 */
namespace QUARORIO.Tools.StateMachine
{
    public partial class Machine<MessageType, StateType, StatusType, ParamType>
    {
        /// <summary>
        /// Setting handled to true makes PutMessage and SetState skip the current state's rules and
        /// transition.
        /// </summary>
        public delegate void MachineHandler(Message message, out bool handled);
        public delegate void RuleHandler(Message message);
        public delegate void StateHandler(Message message);
    }
}
