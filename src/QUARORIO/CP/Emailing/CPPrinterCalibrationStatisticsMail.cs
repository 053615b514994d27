/*
 * Sends a calibration statistics email by passing all values to a new
 * CPPrinterCalibrationStatisticsEmailSender created for each call from the system object given to
 * the constructor. The sender's ProcessingFinished event is routed to a handler that unsubscribes
 * and disposes it. If starting fails, the catch block logs the error and cleans up the same way.
 * No sender is kept in a field, so the event handler or the catch block is the only place a sender
 * gets released.
 */
using System;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Offers the functionality for sending an email with CalibrationStatistics.
    /// </summary>
    public class CPPrinterCalibrationStatisticsMail : QUARORIO.CPTypes.Interfaces.ICPPrinterCalibrationStatisticsMail
    {
        #region Variables

        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// CalibrationStatistics
        /// </summary>
        public CPPrinterCalibrationStatisticsMail(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #endregion Constructor

        #region Methods

        public void SendCalibrationStatisticsEmail(DateTime date, string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice,
                                                   double dEavg, double dEmax, double dLavg, double dLmax, bool successful, bool isCanceled, string warningText = "")
        {
            // Each call gets its own sender, so disposing one sender when it finishes never
            // touches another call's sender.
            CPPrinterCalibrationStatisticsEmailSender emailSender = new CPPrinterCalibrationStatisticsEmailSender(_cpSystem);

            try
            {
                // The handler is subscribed before StartProcessing, so a finish raised inside that
                // call still reaches the handler and disposes the sender.
                emailSender.ProcessingFinished += new EventHandler(EmailSender_ProcessingFinished);

                emailSender.StartProcessing(date, printerName, printerType, media, caliSet, caliSource, measurementDevice,
                    dEavg, dEmax, dLavg, dLmax, successful, isCanceled, warningText);
            }
            catch (Exception exception)
            {
                // Start errors are logged and not rethrown, so the caller gets no signal that the
                // email was not started.
                global::BasicTools.Logging.Logging.LogException(exception);

                if (emailSender != null)
                {
                    try
                    {
                        // A new delegate on the same instance and method compares equal to the
                        // subscribed one, so this removes the handler before disposal.
                        emailSender.ProcessingFinished -= new EventHandler(EmailSender_ProcessingFinished);
                        emailSender.Dispose();
                    }
                    catch (Exception exDispose)
                    {
                        // A failing cleanup is only logged, so it neither hides the start error
                        // already logged nor escapes to the caller.
                        global::BasicTools.Logging.Logging.LogException(exDispose);
                    }
                }
            }
        }

        #endregion Methods

        #region EmailSender Events

        private void EmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        // dispose EmailSender
        private void FinishAnEmailProcessing(object sender)
        {
            // The cast uses as, so a sender of any other type is left alone and not disposed.
            CPPrinterCalibrationStatisticsEmailSender emailSender = sender as CPPrinterCalibrationStatisticsEmailSender;

            if (emailSender != null)
            {
                emailSender.ProcessingFinished -= new EventHandler(EmailSender_ProcessingFinished);
                emailSender.Dispose();
            }
        }

        #endregion EmailSender Events
    }
}
