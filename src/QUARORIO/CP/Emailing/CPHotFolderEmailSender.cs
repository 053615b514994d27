/*
 * Sends one alert mail about an unrecognized file in a hot folder, using the mail settings and
 * alert address read from the system object. StartProcessing first builds a fresh email client
 * from the current CP05 settings. It then collects recipients, an XML body built from localized
 * texts and file details, and an XSLT template path, and passes them to the client's asynchronous
 * send. The client's EmailSent callback writes an application event and traces the outcome, then
 * raises ProcessingFinished; that event is also raised directly when no client could be built. If
 * the send call returns an error text, a failure event is written and an exception is thrown to
 * the caller.
 */
using BasicTypes.Emailing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.Localized.Resources;
using QUARORIO.Shared.Tools.Net.Email;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// One instance handles one mail: the owner subscribes to ProcessingFinished, calls
    /// StartProcessing, and disposes the instance when the event fires or when StartProcessing
    /// throws.
    /// </summary>
    public class CPHotFolderEmailSender : IDisposable
    {
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Replaced on every SetCredentials call, and null when the port setting is not positive,
        /// which StartProcessing treats as nothing to send.
        /// </summary>
        private QUARORIO.Shared.Tools.Net.Email.EmailClient _emailClient;

        /// <summary>
        /// Only stores the system object; the mail settings are read later, each time
        /// StartProcessing runs.
        /// </summary>
        public CPHotFolderEmailSender(ICPSystem cpSystem)
        {
            if (cpSystem == null)
                throw new ArgumentNullException("cpSystem");
            _cpSystem = cpSystem;
        }

        ~CPHotFolderEmailSender()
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

        }

        /// <summary>
        /// Raised once a send attempt ends, either by the EmailSent callback or directly when no
        /// client exists; listeners use it to release this sender.
        /// </summary>
        public event EventHandler ProcessingFinished;

        private void OnProcessingFinished()
        {
            if (ProcessingFinished != null)
                ProcessingFinished(this, new EventArgs());
        }

        public void StartProcessing(string fileName, string hotFolderName)
        {
            // Must run first: it replaces _emailClient from the current settings, so a settings
            // change made since the last call takes effect.
            SetCredentials();
            // A null client means the port check failed; finishing at once still lets the owner
            // remove and dispose this sender even though nothing was sent.
            if (_emailClient == null)
            {
                OnProcessingFinished();
                return;
            }
            // On this path, completion arrives later through _emailClient_EmailSent, unless the
            // send call reports an error and throws.
            SendHotFolderUnrecognizedFileEmail(fileName, hotFolderName);
        }

        /// <summary>
        /// Runs when the client reports the outcome of the asynchronous send. On error it records a
        /// failure event with the error text, then traces the error, the optional message and the
        /// message id. Otherwise it records a sent event and traces the message and id. Either way
        /// it ends by raising ProcessingFinished.
        /// </summary>
        private void _emailClient_EmailSent(object sender, SentEmailEventArgs e)
        {
            if (e.Error != null)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_Email, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_HotfolderInfoEmail_SendingFailed + " " + e.Error.Message);
                System.Diagnostics.Trace.TraceError(e.Error.ToString());
                if (!string.IsNullOrEmpty(e.Message))
                {
                    System.Diagnostics.Trace.TraceError("Email error message " + e.Message);
                }
                System.Diagnostics.Trace.TraceError("Email Id " + e.MessageID.ToString());
            }
            else
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_Email, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_HotfolderInfoEmail_Sent);
                if (!string.IsNullOrEmpty(e.Message))
                {
                    System.Diagnostics.Trace.TraceInformation("Email message" + e.Message);
                }
                System.Diagnostics.Trace.TraceInformation("Email ID " + e.MessageID.ToString());
            }
            OnProcessingFinished();
        }

        /// <summary>
        /// Reads the CP05 mail settings and builds a client. Without a user name or password it
        /// uses the constructor that takes no credentials; otherwise it uses the one that does.
        /// Both pass the oAuth setting, server, port and SSL flag.
        /// </summary>
        private void SetCredentials()
        {
            string smtpServer = _cpSystem.CP05EmailSettings.SmtpServer;
            int smtpPort = _cpSystem.CP05EmailSettings.SmtpPort;
            string emailAccount = _cpSystem.CP05EmailSettings.UserName;
            string emailPass = _cpSystem.CP05EmailSettings.Password;
            bool sslEnable = _cpSystem.CP05EmailSettings.UseSSL;

            // Cleared before the check, so a failed check leaves no client behind from an earlier
            // call.
            _emailClient = null;

            // Only the port is checked here; an empty server name still produces a client.
            if (smtpPort <= 0)
            {
                Trace.TraceWarning("Smtp and port information not correct");
                return;
            }

            if (string.IsNullOrEmpty(emailAccount) || string.IsNullOrEmpty(emailPass))
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, sslEnable);
            }

            else
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, emailAccount, emailPass, sslEnable);
            }
            // Subscribed on each newly built client, so the callback is tied to the client created
            // by this call.
            _emailClient.EmailSent += new EventHandler<SentEmailEventArgs>(_emailClient_EmailSent);
        }

        /// <summary>
        /// Builds the address lists from the system alert address and the CP05 sender address,
        /// splitting on ';' or ','. For example, 'a@x;b@x' becomes two recipients. The cc, bcc and
        /// alert-user sources are null here, so only the recipient list can be filled.
        /// </summary>
        private void SendHotFolderUnrecognizedFileEmail(string fileName, string hotFolderName)
        {
            
            string toMails = _cpSystem.SystemAlertEmail.ToEmailAddress;

            string ccMails = null;
            string bccMails = null;
            string alertUsersMails = null;
            char[] splitSigns = new char[] { ';', ',' };
            string templateFilePath = DetermineTemplateFilePath("CP05GenericEmailTemplate");

            string from = _cpSystem.CP05EmailSettings.SenderEmailAddress;
            string[] recepients = new string[0];
            string[] copies = new string[0];
            string[] blindCopies = new string[0];

            // With no alert address, recipients stays an empty array and is still passed to the
            // send call.
            if (!String.IsNullOrEmpty(toMails))
            {
                if (!String.IsNullOrEmpty(alertUsersMails))
                {
                    toMails = toMails + ", " + alertUsersMails;
                }
                // Split keeps empty and space-padded entries: 'a@x, b@x' yields 'a@x' and ' b@x'.
                recepients = toMails.Split(splitSigns);
            }

            if (!String.IsNullOrEmpty(ccMails))
            {
                if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                {
                    ccMails = ccMails + ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                }
                copies = ccMails.Split(splitSigns);
            }

            if (!String.IsNullOrEmpty(bccMails))
            {
                blindCopies = bccMails.Split(splitSigns);
            }

            string content = PrepareEmailTemplateXml(fileName, hotFolderName);
            List<string> attachments = new List<string>();
            string errorMessage = string.Empty;

            // The subject is the same localized text that the body uses as its event name.
            String subject = QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationUnrecognizedFile;

            if(attachments.Count == 0)
            {
                // A new Guid identifies this mail, and the EmailSent callback traces the id it
                // reports. The return value is treated as an error text when it is not empty.
                errorMessage = _emailClient.SendMailAsync(Guid.NewGuid(), from, recepients, copies, blindCopies, subject, templateFilePath, content);
            }
            else
            {
               errorMessage = _emailClient.SendMailAsync(Guid.NewGuid(), from, recepients, copies, blindCopies, subject, templateFilePath, content, attachments.ToArray());
            }

            //if error delegate is not created, we know that error occured on sending
            if (!string.IsNullOrEmpty(errorMessage))
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_Email, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_HotfolderInfoEmail_SendingFailed);
                // Thrown before ProcessingFinished is raised, so the owner's catch block must
                // unsubscribe and dispose this sender itself.
                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// Builds '&lt;suite app data&gt;/Email Templates/&lt;name&gt;.xslt'; for
        /// 'CP05GenericEmailTemplate' the file is 'CP05GenericEmailTemplate.xslt', because
        /// ChangeExtension adds the extension to a name that has none.
        /// </summary>
        private string DetermineTemplateFilePath(String templateFileName)
        {
            string emailTemplatesFolder = "Email Templates";

            return System.IO.Path.Combine(
                System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), emailTemplatesFolder),
                "" + Path.ChangeExtension(templateFileName, ".xslt"));
        }

        /// <summary>
        /// Serializes the body data to XML: intro and disclaimer texts formatted with the product
        /// caption, the event name, and the company web address and logo. It adds one group of
        /// label and value details for date, time, machine, file and hot folder. The XML goes to
        /// the send call together with the template path.
        /// </summary>
        private string PrepareEmailTemplateXml(string fileName, string hotFolderName)
        {
            /// Definition Section
            string LNG_INTRO = String.Format(QUARORIO.Localized.Resources.Properties.Resources.CPEmailService_PrepareEmailTemplateXml_Intro, _cpSystem.ProductInfo.ProductCaption);
            string LNG_EVENTNAME = QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationUnrecognizedFile;
            string LNG_DISCLAIMEREXPLANATION = String.Format(QUARORIO.Localized.Resources.Properties.Resources.PrepareEmailTemplateXml_Disclaimerexplanation, _cpSystem.ProductInfo.ProductCaption);
            string LNG_DISCLAIMERACTION = String.Format(QUARORIO.Localized.Resources.Properties.Resources.PrepareEmailTemplateXml_Disclaimeraction, _cpSystem.ProductInfo.ProductCaption);

            EmailSerializationClass emailSerializationClass = new EmailSerializationClass
            {
                Intro = LNG_INTRO,
                Eventname = LNG_EVENTNAME,
                Disclaimerexplanation = LNG_DISCLAIMEREXPLANATION,
                Disclaimeraction = LNG_DISCLAIMERACTION,
                CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress,
                CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo
            };

            EmailDetailsSerializationClass emailDetailsSerializationClass = new EmailDetailsSerializationClass();
            // Date and time come from two separate DateTime.Now reads and are formatted with the
            // current culture's short patterns.
            emailDetailsSerializationClass.Details.Add(new EmailDetailSerializationClass(QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationDateString, DateTime.Now.ToShortDateString()));
            emailDetailsSerializationClass.Details.Add(new EmailDetailSerializationClass(QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationTimeString, DateTime.Now.ToShortTimeString()));
            emailDetailsSerializationClass.Details.Add(new EmailDetailSerializationClass(QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationRemoteComputerName, Environment.MachineName));
            // fileName here is the name taken from the database file entry, not its full path.
            emailDetailsSerializationClass.Details.Add(new EmailDetailSerializationClass(QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationImageName, fileName));
            emailDetailsSerializationClass.Details.Add(new EmailDetailSerializationClass(QUARORIO.Localized.Resources.Properties.Resources.SendEmailNotificationHotFolderName, hotFolderName));

            emailSerializationClass.EventDetails.Add(emailDetailsSerializationClass);

            return emailSerializationClass.GetXml();            
        }
    }
}
