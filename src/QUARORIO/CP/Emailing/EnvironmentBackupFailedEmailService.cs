/*
 * Holds a reference to each EnvironmentBackupFailedEmailSender until it reports completion.
 * SendEmail creates one sender per message, subscribes to its ProcessingFinished event, adds it to
 * a lock-guarded list and starts it. When the event arrives, FinishAnEmailProcessing unsubscribes,
 * removes and disposes that sender. If creating or starting a sender throws, the exception is
 * logged and the same cleanup runs. Dispose releases any senders that are still pending.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.Emailing
{
    public class EnvironmentBackupFailedEmailService : IDisposable
    {
        #region Fields
        private ICPSystem _cpSystem;
        /// <summary>
        /// Holds the senders whose work is in progress. Entries leave on ProcessingFinished, on a
        /// start failure, or on Dispose.
        /// </summary>
        private List<EnvironmentBackupFailedEmailSender> _environmentBackupFailedSenders = new List<EnvironmentBackupFailedEmailSender>();
        /// <summary>
        /// The sync object for the _environmentBackupFailedSenders list
        /// </summary>
        private object _syncObject = new object();
        #endregion

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public EnvironmentBackupFailedEmailService(ICPSystem cpSystem)
        {
            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }
            _cpSystem = cpSystem;
        }

        /// <summary>
        /// Release resources	
        /// </summary>
        ~EnvironmentBackupFailedEmailService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Each remaining sender is unsubscribed before it is disposed, so a late
            // ProcessingFinished no longer reaches this service; the list is then emptied.
            if (_environmentBackupFailedSenders.Count > 0)
            {
                foreach (EnvironmentBackupFailedEmailSender sender in _environmentBackupFailedSenders)
                {
                    sender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;
                    sender.Dispose();
                }
                _environmentBackupFailedSenders.Clear();
            }
        }

        #region Events
        /// <summary>
        /// This event is fired when the environment backup failed email was sent Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }
        #endregion Event Handlers

        #region Methods
        private void FinishAnEmailProcessing(object sender)
        {
            // Events from any object that is not an EnvironmentBackupFailedEmailSender are
            // ignored.
            EnvironmentBackupFailedEmailSender emailSender = sender as EnvironmentBackupFailedEmailSender;
            if (emailSender != null)
            {
                // Unsubscribing first means a repeated event from the same sender no longer
                // reaches this handler.
                emailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;

                // The list changes under _syncObject, so additions in SendEmail and removals here
                // do not interleave.
                lock (_syncObject)
                {
                    if (_environmentBackupFailedSenders.Contains(emailSender))
                    {
                        _environmentBackupFailedSenders.Remove(emailSender);
                    }
                }

                // Disposed outside the lock, after the list no longer refers to it.
                emailSender.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Sends the email notification by a new object
        /// </summary>
        public void SendEmail(string message)
        {
            LanguageUtil.SetThreadLanguage();

            EnvironmentBackupFailedEmailSender environmentBackupFailedEmailSender = null;
            try
            {
                environmentBackupFailedEmailSender = new EnvironmentBackupFailedEmailSender(_cpSystem);
                // Subscribed and listed before StartProcessing, so a completion reported during
                // that call still finds both the handler and the list entry.
                environmentBackupFailedEmailSender.ProcessingFinished += newStatusEmailSender_ProcessingFinished;

                lock (_syncObject)
                {
                    _environmentBackupFailedSenders.Add(environmentBackupFailedEmailSender);
                }

                environmentBackupFailedEmailSender.StartProcessing(message);
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown. If the constructor threw, the
                // variable is still null and there is nothing to undo.
                Logging.LogException(ex);

                if (environmentBackupFailedEmailSender != null)
                {
                    // Errors during cleanup are logged as well, so nothing escapes SendEmail from
                    // this catch.
                    try
                    {
                        environmentBackupFailedEmailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;
                        lock (_syncObject)
                        {
                            if (_environmentBackupFailedSenders.Contains(environmentBackupFailedEmailSender))
                            {
                                _environmentBackupFailedSenders.Remove(environmentBackupFailedEmailSender);
                            }
                        }
                        environmentBackupFailedEmailSender.Dispose();
                    }
                    catch (System.Exception ex2)
                    {
                        Logging.LogException(ex2);
                    }
                }
            }
        }
    }
}
