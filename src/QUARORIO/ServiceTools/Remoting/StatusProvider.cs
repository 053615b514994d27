/*
 * Server side of the status pipe, plus a remoting object that shares the same static state. Create
 * starts a channel whose handler answers status and liveness queries and records when a client
 * process logs in or out. The interface methods do the same for remoting callers. A lock guards
 * the client process id and the status text. An auto-reset event wakes a waiting thread after
 * log-in, log-out and printer-change signals. GetStatus returns null until the host calls
 * SetStatus.
 */
using System;
using System.Threading;
using QUARORIO.ServiceTools.Remoting.Connection;
using BasicTools.Logging;

namespace QUARORIO.ServiceTools.Remoting
{
    public class StatusProvider : MarshalByRefObject, IStatusProvider, ISession
    {// This is the remote object
        private static readonly object s_lock = new object();
        /// <summary>
        /// Each Set releases a single waiter. Several Sets before anyone waits collapse into one
        /// wake-up.
        /// </summary>
        private static readonly AutoResetEvent s_alarm = new AutoResetEvent(false);
        /// <summary>
        /// 0 means no client is logged in, which is what IsInSession tests.
        /// </summary>
        private static int s_clientProcessId = 0;
        private static string s_status;
        private static ServerChannel.ChannelInstance _instance = null;

        public static void Create(string serverName)
        {
            try
            {
                // If setup or Listen fails, _instance is reset to null and the error is only
                // logged, so Create never throws.
                _instance = ServerChannel.SetupChannel(serverName);
                _instance._serverChannel.PipeMessage += new DelegateMessage<StatusProviderMessage, string>(MessageHandler);
                _instance._serverChannel.Listen();
            }
            catch (Exception e)
            {
                _instance = null;
                Logging.LogException(e);
            }
        }

        private static PipeResponse<string> MessageHandler(StatusProviderMessage message)
        {
            string response = string.Empty;
            switch (message.actionType)
            {
                case ServerActionTypes.LogIn:
                    lock (s_lock)
                    {
                        // For LogIn, Status carries the client's process id as decimal text.
                        // Non-numeric text makes Convert.ToInt32 throw here.
                        s_clientProcessId = System.Convert.ToInt32(message.Status);
                    }
                    // Set is called after the lock is released, so a woken thread can read the new
                    // id at once.
                    s_alarm.Set();  // Alert the main thread
                    break;
                case ServerActionTypes.LogOut:
                    lock (s_lock)
                    {
                        s_clientProcessId = 0;
                    }
                    s_alarm.Set();  // Alert the main thread
                    break;
                case ServerActionTypes.SignalPrinterChanges:
                    s_alarm.Set();  // Alert the main thread
                    break;
                case ServerActionTypes.GetStatus:
                    lock (s_lock)
                    {
                        // Returns null if SetStatus has never been called.
                        response = s_status;
                    }
                    break;
                case ServerActionTypes.isAlive:
                    lock (s_lock)
                    {
                        response = "alive";
                    }
                    break;
                default:
                    Logging.Log("Not Supported action:" + message.actionType.ToString());
                    break;
            }
            // Only ResponseMessage is filled in. ResponseStatus keeps the enum's default value for
            // every action.
            PipeResponse<string> respond = new PipeResponse<string>() { ResponseMessage = response };
            return respond;
        }

        public static void SetStatus(String status)
        {
            lock (s_lock) { s_status = status; }
        }

        public static WaitHandle Alarm
        {
            get { return s_alarm; } // Return the event object
        }

        public static bool IsInSession
        {
            get { lock (s_lock) { return s_clientProcessId != 0; } }
        }

        ///////////////////////// Methods called by the client /////////////////////////
        string IStatusProvider.GetStatus()
        {
            lock (s_lock) { return s_status; }
        }

        void ISession.LogIn(int processId)
        {
            lock (s_lock) { s_clientProcessId = processId; }
            s_alarm.Set();  // Alert the main thread
        }

        void ISession.SignalPrinterChanges()
        {
            s_alarm.Set();  // Alert the main thread
        }

        /// <summary>
        /// processId is not compared with the stored id, so any log-out clears the session.
        /// </summary>
        void ISession.LogOut(int processId)
        {
            lock (s_lock) { s_clientProcessId = 0; }
            s_alarm.Set();  // Alert the main thread
        }

    }
}
