/*
 * Builds and sends an alert email that carries a caller-supplied message about a failed
 * environment backup, and signals when the attempt is over. StartProcessing first has
 * SetCredentials build an EmailClient from the CP05EmailSettings and subscribe to its EmailSent
 * event. SendEnvironmentBackupFailedEmail then assembles the recipients, a fixed subject, the XSLT
 * template path and the XML body from PrepareEmailTemplateXml, and calls SendMailAsync. When the
 * client reports back, _emailClient_EmailSent records an application event, traces the outcome and
 * raises ProcessingFinished. All settings, product texts and the event database come from the
 * shared ICPSystem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using BasicTools.Version;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.Shared.Tools.Net.Email;
using BasicTypes.Emailing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.BasicTools;
using QUARORIO.Localized.Resources.Properties; 

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// technical email has to be sent when environment backup procedure fails
    /// </summary>
    public class EnvironmentBackupFailedEmailSender : IDisposable
    {
        #region Declarations

        /// <summary>
        /// Shared system object that provides the email settings, the alert recipient, the product
        /// info and the application event database.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Reassigned by every SetCredentials call; it stays null when the port setting is not
        /// positive.
        /// </summary>
        private EmailClient _emailClient;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpSystem">CPSystem instance</param>
        public EnvironmentBackupFailedEmailSender(ICPSystem cpSystem)
        {
            // Guarded here since all other members use _cpSystem without a null check.
            if (cpSystem == null)            
                throw new ArgumentNullException("cpSystem");    
            
            _cpSystem = cpSystem;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor
        /// </summary>
        ~EnvironmentBackupFailedEmailSender()
        {
            // calling dispose method with parameter false indicates that managed resources will not be disposed,
            // because object is being finalized
            Dispose(false);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            // calling with true indicates that managed resources will be disposed,
            // because Dispose method was called explicitly
            Dispose(true);           
            // suppressing the calling of finalizer for this instance      
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }      
        #endregion

        #region Events

        /// <summary>
        /// Raised from the EmailSent handler, after the asynchronous send reports back,
        /// whether it succeeded or failed, or from StartProcessing when the settings give no client.
        /// </summary>
        public event EventHandler ProcessingFinished;

        /// <summary>
        /// On processing finished
        /// </summary>
        private void OnProcessingFinished()
        {
            // Nothing is raised when no handler is attached, because the event field is then null.
            if (ProcessingFinished != null)
            {
                ProcessingFinished(this, new EventArgs());
            }
        }        
        #endregion

        #region Methods
        /// <summary>
        /// Entry point; message becomes the event name shown in the email body. SetCredentials has
        /// to run first, because the send method uses _emailClient unchecked. When no client is
        /// built, ProcessingFinished is raised immediately and no application event is written.
        /// </summary>
        public void StartProcessing(string message)
        {
            SetCredentials();
            if (_emailClient == null)
            {
                OnProcessingFinished();
                return;
            }
            SendEnvironmentBackupFailedEmail(message);
        }       
        
        /// <summary>
        /// When email is sent events is raised
        /// </summary>
        private void _emailClient_EmailSent(object sender, SentEmailEventArgs e)
        {
            // Called back by the client after SendMailAsync completes; a non-null Error selects
            // the failure branch.
            if (e.Error != null)
            {             
                // Only the localized failure text goes to the application event; the exception
                // itself is written to the trace.
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Email, Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupFailureEmail_SendingFailed);

                System.Diagnostics.Trace.TraceError(e.Error.ToString());
                if (!String.IsNullOrEmpty(e.Message))
                {
                    System.Diagnostics.Trace.TraceError("Email error message " + e.Message);
                }
                // The message id is traced in both branches to link the entries to one send.
                System.Diagnostics.Trace.TraceError("Email Id " + e.MessageID);
            }
            else
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Email, Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupFailureEmail_Sent);

                if (!String.IsNullOrEmpty(e.Message))
                {
                    System.Diagnostics.Trace.TraceInformation("Email message" + e.Message);
                }
                System.Diagnostics.Trace.TraceInformation("Email ID " + e.MessageID);
            }
            // Raised on both paths, so listeners are released whether the send succeeded or not.
            OnProcessingFinished();
        }

        /// <summary>
        /// Set the smtp credentials for Email Client
        /// </summary>
        private void SetCredentials()
        {
            // Settings are re-read on each call, so an updated configuration applies to the next
            // StartProcessing.
            string smtpServer = _cpSystem.CP05EmailSettings.SmtpServer;
            int smtpPort = _cpSystem.CP05EmailSettings.SmtpPort;
            string smtpUser = _cpSystem.CP05EmailSettings.UserName;
            string smtpPassword = _cpSystem.CP05EmailSettings.Password;
            bool useSSL = _cpSystem.CP05EmailSettings.UseSSL;

            // Cleared before validation so that no earlier client survives a failed check.
            _emailClient = null;

            // The port is the only setting validated. For example, 0 ends here with a warning and
            // StartProcessing then raises ProcessingFinished without sending.
            if (smtpPort <= 0)
            {
                System.Diagnostics.Trace.TraceWarning("Smtp and port information not correct");
                return;
            }

            // If either credential value is empty, the client is created without credentials; the
            // oAuth setting is passed in both cases.
            if (String.IsNullOrEmpty(smtpUser) || String.IsNullOrEmpty(smtpPassword))
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, useSSL);
            }
            else
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, smtpUser, smtpPassword, useSSL);
            }
            // Hooked on the new client so this send reports back through _emailClient_EmailSent.
            _emailClient.EmailSent += _emailClient_EmailSent;
        }

        /// <summary>
        /// Send environment backup failed email
        /// </summary>
        private void SendEnvironmentBackupFailedEmail(string backupFailedMessage)
        {
            // Recipients are one string from the system alert settings, separated by commas or
            // semicolons.
            string toEmail = this._cpSystem.SystemAlertEmail.ToEmailAddress;
            // These three start as null, which leaves cc and bcc empty and appends nothing to the
            // recipients.
            string ccEmail = null;
            string bccEmail = null;
            string senderName = null;

            // String.Split keeps whitespace, so "one, two" yields "one" and " two", and "one;two"
            // yields "one" and "two".
            char[] chArray = new char[] { ';', ',' };

            string strTemplateFilePath = DetermineTemplateFilePath("CP05GenericEmailTemplate");

            string from = _cpSystem.CP05EmailSettings.SenderEmailAddress;
            string[] to = new string[0];
            string[] cc = new string[0];
            string[] bcc = new string[0];

            // A missing recipient string leaves to empty and the send is still attempted.
            if (!String.IsNullOrEmpty(toEmail))
            {
                if (!String.IsNullOrEmpty(senderName))
                {
                    toEmail = toEmail + ", " + senderName;
                }
                to = toEmail.Split(chArray);
            }

            if (!String.IsNullOrEmpty(ccEmail))
            {
                if (!String.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                {
                    ccEmail = ccEmail + ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                }
                cc = ccEmail.Split(chArray);
            }

            if (!String.IsNullOrEmpty(bccEmail))
            {
                bcc = bccEmail.Split(chArray);
            }

            // The caller's failure message becomes the event name in the XML body.
            string strXmlResult = PrepareEmailTemplateXml(backupFailedMessage);
            List<string> lstAttachmentsFilePaths = new List<string>();

            string sid = String.Empty;

            // The subject is a fixed localized text, independent of the message.
            string strSubject = Resources.SystemAlertEmail_ScheduledEnvironmentBackupFailed;

            // No attachments are collected, so the overload without attachments runs.
            if (lstAttachmentsFilePaths.Count == 0)
            {
                sid = _emailClient.SendMailAsync(Guid.NewGuid(), from, to, cc, bcc, strSubject, strTemplateFilePath, strXmlResult);
            }
            else
            {
                sid = _emailClient.SendMailAsync(Guid.NewGuid(), from, to, cc, bcc, strSubject, strTemplateFilePath, strXmlResult, lstAttachmentsFilePaths.ToArray());
            }

            // A non-empty return counts as an immediate failure. It is logged and thrown as an
            // Exception carrying that text, and no ProcessingFinished is raised here.
            if (!String.IsNullOrEmpty(sid))
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Email, Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupFailureEmail_SendingFailed);
                throw new Exception(sid);
            }
        }

        /// <summary>
        /// Determine path of template file
        /// </summary>
        /// <param name="templateFileName">the name of template file</param>
        /// <returns>path of template file</returns>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            // Builds app data path\Email Templates\name.xslt; ChangeExtension adds .xslt to
            // "CP05GenericEmailTemplate". The path is returned without checking that the file
            // exists.
            string emailTemplateDirectory = "Email Templates";

            string appDataPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();

            string templateXsltPath = Path.Combine(appDataPath, emailTemplateDirectory);
            string strTemplateFilePath = Path.Combine(templateXsltPath, Path.ChangeExtension(templateFileName, ".xslt"));

            return strTemplateFilePath;
        }
        
        /// <summary>
        /// Prepare email template XmlString
        /// </summary>
        private string PrepareEmailTemplateXml(string backupFailedMessage)
        {
            // The intro and disclaimers are format strings filled with the product caption;
            // Eventname is the backupFailedMessage as passed.
            EmailSerializationClass esc = new EmailSerializationClass
            {
                Intro = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_Intro, _cpSystem.ProductInfo.ProductCaption),
                Eventname = backupFailedMessage,
                Disclaimerexplanation = string.Format(Resources.PrepareEmailTemplateXml_Disclaimerexplanation, _cpSystem.ProductInfo.ProductCaption),
                Disclaimeraction = string.Format(Resources.PrepareEmailTemplateXml_Disclaimeraction, _cpSystem.ProductInfo.ProductCaption),
                CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress,
                CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo
            };

            EmailDetailsSerializationClass edsc = new EmailDetailsSerializationClass();
            // Local date and time, formatted with the current culture's short patterns.
            edsc.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationDateString, DateTime.Now.ToShortDateString()));
            edsc.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationTimeString, DateTime.Now.ToShortTimeString()));
            // Environment.MachineName identifies the machine running this code.
            edsc.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationRemoteComputerName, Environment.MachineName));
            // Adds the product version read through VersionReader as a fourth detail row.
            edsc.Details.Add(new EmailDetailSerializationClass(Resources.Version, new VersionReader().ProductVersionStr));
           
            // All four rows go into one details group.
            esc.EventDetails.Add(edsc);

            // The serialized XML string is sent as the body alongside the template path.
            return esc.GetXml();
        }
        #endregion

    }
}
