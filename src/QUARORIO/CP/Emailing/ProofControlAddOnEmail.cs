/*
 * Saves the proof control email notification settings as four entries in the "ProofControl"
 * section of the system's info table pool: the send flag and the To, Cc and Bcc recipient strings.
 * The writes run only when the system and its common database are set; otherwise an
 * ArgumentException is thrown. The returned value reports whether every write succeeded.
 */
using QUARORIO.Interfaces.QuarorioResult;
using System;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Stores the settings for email notifications regarding a ProofStatus change
    /// </summary>
    public class ProofControlAddOnEmail
    {
        #region Variables
        /// <summary>
        /// _cpSystem
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        #endregion Variables

        #region Constructor
        public ProofControlAddOnEmail(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }
        #endregion Constructor

        #region Methods

        public bool UpdateProofControlEmailSettings(bool sendEmailNotification, string to, string cc, string bcc)
        {
            bool resultSend = false;
            bool resultTo = false;
            bool resultCc = false;
            bool resultBcc = false;

            // If _cpSystem is null the first check short-circuits, so a missing system raises the
            // same exception as a missing DBCommon.
            if (_cpSystem != null && _cpSystem.SystemDB != null && _cpSystem.SystemDB.DBCommon != null)
            {
                // bool.ToString stores the flag as "True" or "False".
                resultSend = _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofControl", "EmailNotificationSend", sendEmailNotification.ToString()).Succeeded;
                resultTo = _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofControl", "EmailNotificationTo", to).Succeeded;
                resultCc = _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofControl", "EmailNotificationCc", cc).Succeeded;
                // Bcc is passed as given, the same way as To and Cc.
                resultBcc = _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofControl", "EmailNotificationBcc", bcc).Succeeded;
            }
            else
            {
                throw new ArgumentException("ProofControlAddOnEmail->DbCommon not set.");
            }

            // Every write has already run, so one failure does not skip later ones; & returns true
            // only if each Succeeded was true, e.g. three successes and one failure give false.
            return resultSend & resultTo & resultCc & resultBcc;
        }

        #endregion Methods
    }
}
