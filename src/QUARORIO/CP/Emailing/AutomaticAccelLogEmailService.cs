/*
 * Creates an AutomaticAccelLogEmailSender on each SendEmail call and starts it with the given
 * report number. The sender's ProcessingFinished event decides how long it lives: the handler
 * detaches itself and disposes the sender. If subscribing or starting throws, the exception is
 * logged and the same detach-and-dispose runs straight away, and any failure during that cleanup
 * is logged as well.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using System;
using System.Xml.XPath;

namespace QUARORIO.CP.Emailing
{
    public class AutomaticAccelLogEmailService
    {
        private ICPSystem _cpSystem;

        public AutomaticAccelLogEmailService(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public void SendEmail(string configErrorReport_CRMTFSNumber)
        {
            AutomaticAccelLogEmailSender emailSender = new AutomaticAccelLogEmailSender(_cpSystem);
            try
            {
                 // The handler is attached before StartProcessing, so a sender that raises
                 // ProcessingFinished during the start still reaches the cleanup.
                 emailSender.ProcessingFinished += new EventHandler(EmailSender_ProcessingFinished);
                 emailSender.StartProcessing(configErrorReport_CRMTFSNumber);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                if (emailSender != null)
                {
                    try
                    {
                        // Removing with a new delegate works because delegates compare equal by
                        // target and method, so this detaches the handler added above.
                        emailSender.ProcessingFinished -= new EventHandler(EmailSender_ProcessingFinished);
                        emailSender.Dispose();
                    }
                    catch (Exception exEmailSender)
                    {
                        Logging.LogException(exEmailSender);
                    }
                }
            }
        }

        private void EmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        private void FinishAnEmailProcessing(object sender)
        {
            AutomaticAccelLogEmailSender emailSender = sender as AutomaticAccelLogEmailSender;
            if (emailSender != null)
            {
                // The handler removes itself before disposing, so a disposed sender keeps no
                // reference back to this service.
                emailSender.ProcessingFinished -= new EventHandler(EmailSender_ProcessingFinished);
                emailSender.Dispose();
            }
        }
    }
}
