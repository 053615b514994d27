using System;

namespace QUARORIO.Tools.StateMachine
{
    public partial class Machine<MessageType, StateType, StatusType, ParamType>
    {
        /// <summary>
        /// Rules are looked up by Message in a dictionary, so equality and the hash code only use
        /// Id and Status; Param is never compared.
        /// </summary>
        public class Message
        {
            private MessageType m_Id;
            private ParamType m_Param;
            private StatusType m_Status;

            /// <summary>
            /// create a new message with only a message id and without a status or a parameter only for special workflows...
            /// </summary>
            /// <param name="messageId"></param>
            public Message(MessageType messageId)
            {
                m_Id = messageId;
            }

            /// <summary>
            /// create a new message with a message id and a status but without a parameter
            /// </summary>
            /// <param name="messageId"></param>
            /// <param name="status"></param>
            public Message(MessageType messageId, StatusType status)
            {
                m_Id = messageId;
                m_Status = status;
            }

            /// <summary>
            /// create a new message with a message id, a status and a parameter
            /// </summary>
            /// <param name="messageId"></param>
            /// <param name="status"></param>
            /// <param name="param"></param>
            public Message(MessageType messageId, StatusType status, ParamType param)
            {
                m_Id = messageId;
                m_Status = status;
                m_Param = param;
            }

            /// <summary>
            /// null is an object too
            /// </summary>
            /// <param name="a">A</param>
            /// <param name="b">B</param>
            /// <returns>true, if exactly one object is null,otherwise false</returns>
            private bool NullNotEqual(Object a, Object b)
            {
                return (a == null && b != null) || (a != null && b == null);
            }

            private bool AllNull(Object a, Object b)
            {
                return a == null && b == null;
            }

            public override bool Equals(object obj)
            {
                if (obj == this)
                    return true;

                // The cast throws InvalidCastException when obj is of another type, and null obj
                // gives a null other, which the checks below handle.
                Machine<MessageType, StateType, StatusType, ParamType>.Message other = (Machine<MessageType, StateType, StatusType, ParamType>.Message)obj;

                // this is never null inside an instance method, so this line never returns true.
                if (AllNull(this, other))
                    return true;

                if (NullNotEqual(this, other))
                    return false;
                // no need to check the parameter - this is information for the listener
                // not for the state machine workflow
                if (AllNull(Status, other.Status))
                {
                    if (AllNull(Id, other.Id))
                        return true;
                    else
                        if (NullNotEqual(Id, other.Id))
                            return false;
                    // Id.Equals throws NullReferenceException only when both Ids are null, and the
                    // checks above already return before that.
                    return Id.Equals(other.Id);
                }
                else if (NullNotEqual(Status, other.Status))
                    return false;
                else
                {
                    if (AllNull(Id, other.Id))
                        return true;
                    else
                        if (NullNotEqual(Id, other.Id))
                            return false;
                }
                // Both statuses are non-null here, so comparing them cannot throw.
                return Id.Equals(other.Id) && m_Status.Equals(other.m_Status);
            }

            public override int GetHashCode()
            {
                // A null status adds nothing to the hash code, so messages with equal Ids and null
                // statuses get the same hash, which Equals requires.
                if (m_Status == null)
                    return m_Id.GetHashCode();
                else
                    return m_Id.GetHashCode() ^ m_Status.GetHashCode();
            }

            public MessageType Id
            {
                get
                {
                    return m_Id;
                }
            }

            /// <summary>
            /// you can attach a parameter to the message - this can be use for notification of listeners
            /// e.g. a newly created package id or some exception during the workflow
            /// can be set to null if the messages is used
            /// </summary>
            public ParamType Param
            {
                get
                {
                    return m_Param;
                }
            }

            /// <summary>
            /// the status of the state change initiated by an external call
            /// e.g. "failed or okay"
            /// can be set to ""
            /// </summary>
            public StatusType Status
            {
                get
                {
                    return m_Status;
                }
            }
        }
    }
}
