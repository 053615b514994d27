/*
 * Zips the debug_accel.log file from the temp folder and mails it to a fixed support address,
 * using the CP05 email settings of the shared ICPSystem. StartProcessing first calls
 * SetCredentials, which builds a fresh EmailClient and subscribes to its EmailSent event.
 * SendEmail then gathers the recipients, the template path, the details XML and the zip
 * attachment, and starts an asynchronous send. The result arrives later in _emailClient_EmailSent,
 * which writes an application event and raises ProcessingFinished. When the configuration is
 * rejected, or the send call returns an error text, a failure event is written and an exception is
 * thrown, and ProcessingFinished is not raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUARORIO.BasicTools;
using BasicTypes.Emailing;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Class for the email sending of an AutomaticAccelLog
    /// </summary>
    public class AutomaticAccelLogEmailSender : IDisposable
    {
        #region Fields
        /// <summary>
        /// Supplies the email settings, the product info and the database used for application
        /// events; it is never null after construction.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Replaced on each SetCredentials call; it stays null when the SMTP port was not positive,
        /// which StartProcessing turns into an exception.
        /// </summary>
        private EmailClient _emailClient;
        #endregion

        #region Construction
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="cpSystem">CPSystem object</param>
        public AutomaticAccelLogEmailSender(ICPSystem cpSystem)
        {
            Debug.WriteLine("Start \"AutomaticAccelLogEmailSender\" ---->>");
            if (cpSystem == null)
            {
                Debug.WriteLine("Error: cpSystem = null; End \"AutomaticAccelLogEmailSender\" <<----");
                throw new ArgumentNullException("cpSystem");
            }
            _cpSystem = cpSystem;
            Debug.WriteLine("End \"AutomaticAccelLogEmailSender\" <<----");
        }


        /// <summary>
        /// Destructor of the class	
        /// </summary>
        ~AutomaticAccelLogEmailSender()
        {
            Dispose(false);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Release ressources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release ressources
        /// </summary>
        /// <param name="disposing"> dispose managed resources || free only unmanaged resources </param>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region Events
        /// <summary>
        /// Event informing clients
        /// </summary>
        public event EventHandler ProcessingFinished;

        private void OnProcessingFinished()
        {
            // Null when no handler is attached; the check avoids a NullReferenceException when
            // nobody listens.
            if (ProcessingFinished != null)
            {
                ProcessingFinished(this, new EventArgs()); // Raise the event
            }
        }
        #endregion

        #region Processing
        /// <summary>
        /// Zips the accel log and sends it by email
        /// </summary>
        public void StartProcessing(string configErrorReport_CRMTFSNumber)
        {
            Debug.WriteLine("Start \"StartProcessing\" ---->>");
            // Must run before SendEmail, because it creates the client that SendEmail uses and
            // hooks the EmailSent callback.
            SetCredentials();
            // Null here only when SetCredentials saw a port of 0 or below; a failure event is
            // written before the throw.
            if (_emailClient == null)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_AccelLogEmail_SendingFailed);
                throw new InvalidOperationException("Smtp and port information not correct");
            }
            SendEmail(configErrorReport_CRMTFSNumber);
            Debug.WriteLine("End \"StartProcessing\" <<----");
        }
        #endregion

        #region Send Email
        /// <summary>
        /// EmailClient EmailSent method (is called in separate thread)
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        void _emailClient_EmailSent(object sender, CPTypes.RemoteProofing.SentEmailEventArgs e)
        {
            Debug.WriteLine("Start \"_emailClient_EmailSent\" ---->>");
            // A null Error means the send completed. Both branches write an application event and
            // then fall through to the single ProcessingFinished call, so listeners hear about
            // success and failure alike.
            if (e.Error == null)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_AccelLogEmail_Sent);
                if (!string.IsNullOrEmpty(e.Message))
                    Trace.TraceInformation("Email message" + e.Message);
                Trace.TraceInformation("Email ID " + e.MessageID);
            }
            else
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_AccelLogEmail_SendingFailed);
                Trace.TraceError(e.Error.ToString());
                if (!string.IsNullOrEmpty(e.Message))
                    Trace.TraceError("Email error message " + e.Message);
                Trace.TraceError("Email Id " + e.MessageID);
            }
            OnProcessingFinished();
            Debug.WriteLine("End \"_emailClient_EmailSent\" <<----");
        }
        /// <summary>
        /// Sets the mail server credentials
        /// </summary>
        private void SetCredentials()
        {
            Debug.WriteLine("Start \"SetCredentials\" ---->>");
            string smtpServer = _cpSystem.CP05EmailSettings.SmtpServer;
            int smtpPort = _cpSystem.CP05EmailSettings.SmtpPort;
            string senderUserName = _cpSystem.CP05EmailSettings.UserName;
            string password = _cpSystem.CP05EmailSettings.Password;
            bool useSSL = _cpSystem.CP05EmailSettings.UseSSL;       
            // Cleared first so that a rejected configuration leaves no client from an earlier
            // call.
            _emailClient = null;

            // Only the port is checked. For example, port 0 or -1 returns with _emailClient still
            // null, while an empty server name still reaches the EmailClient constructor.
            if (smtpPort <= 0)
            {
                Trace.TraceWarning("Smtp and port information not correct");
                Debug.WriteLine("Error: \"AutomaticAccelLogEmailSender\" <<----");
                return;
            }

            // If either the user name or the password is empty, the client is built without them,
            // from the OAuth settings, server, port and SSL flag only; both must be set to use the
            // credential overload.
            if (string.IsNullOrEmpty(senderUserName) || string.IsNullOrEmpty(password))
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, useSSL);
            else
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, senderUserName, password, useSSL);

            // Each new client gets its own subscription, so every client reports back to this
            // sender.
            _emailClient.EmailSent += _emailClient_EmailSent;
            Debug.WriteLine("End \"SetCredentials\" <<----");
        }

        /// <summary>
        /// Gets the EmailClient specific settings for sender email address from the cp.system table and sends email notification
        /// </summary>
        private void SendEmail(string configErrorReport_CRMTFSNumber)
        {
            Debug.WriteLine("Start \"SendEmail\" ---->>");

            const char splitter = ';';
            const char splitter2 = ',';
            string copyTo = "support@vendor.example"; //sending this email to support to help them in the case of bigger problems in the field
            string bccCopyTo = null;

            // Resolves to the generic template's .xslt file under the suite's Email Templates
            // folder.
            string templateFileName = DetermineTemplateFilePath("CP05GenericEmailTemplate");

            string fromAddress = _cpSystem.CP05EmailSettings.SenderEmailAddress;
            string[] toAdresses = new string[0]; // who should get this report
            string[] ccAdresses = new string[0];
            string[] bccAdresses = new string[0];

            // check mail recipients
            if (!string.IsNullOrEmpty(copyTo))
            {
                if (!string.IsNullOrEmpty(bccCopyTo))
                {
                    copyTo = copyTo + ", " + bccCopyTo;
                }
                // Splits on both ';' and ','. For example, "a@x;b@y, c@z" gives "a@x", "b@y" and "
                // c@z", and the leading space of the last entry is kept.
                toAdresses = copyTo.Split(splitter, splitter2);
            }

            string xml = PrepareEmailTemplateXml(configErrorReport_CRMTFSNumber);  // File content
            // Null when zipping fails; the mail then goes out with no attachment instead of
            // aborting.
            List<string> attachments = GetAttachments();
            string emailID = string.Empty;
            string emailSubject = Resources.PrepareEmailTemplateXml_AutoAccelLog;

            // The overload depends only on whether an attachment exists; the cc and bcc arrays
            // stay empty in both cases.
            if (attachments == null || attachments.Count == 0)
                emailID = _emailClient.SendMailAsync(Guid.NewGuid(), fromAddress, toAdresses, ccAdresses, bccAdresses, emailSubject, templateFileName, xml);
            else
                emailID = _emailClient.SendMailAsync(Guid.NewGuid(), fromAddress, toAdresses, ccAdresses, bccAdresses, emailSubject, templateFileName, xml, attachments.ToArray());

            // The code treats an empty return as an accepted send. Any other return is taken as an
            // error text: it is logged as a failed-sending event and thrown as the exception
            // message.
            if (!String.IsNullOrEmpty(emailID))
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_AccelLogEmail_SendingFailed);
                throw new Exception(emailID);
            }

            Debug.WriteLine("End \"SendEmail\" <<----");
        }

        /// <summary>
        /// Zips the temp debug log into debug_accel.log.zip and returns a one-element list holding
        /// that name, or null if Zip reports failure. The zip name has no folder part, so it is
        /// relative to the process's current directory.
        /// </summary>
        private List<string> GetAttachments()
        {
            Debug.WriteLine("Start \"GetAttachments\" ---->>");
            List<string> fileList = new List<string>();
            // The log is read from "%TEMP%\QUARORIO_Temp\Accel\debug_accel.log".
            string file = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel\\debug_accel.log");
            string zipFile = "debug_accel.log.zip";
            //Zip helper class is used here
            ZipHelper zipHelper = new ZipHelper();
            if (!zipHelper.Zip(zipFile, file))
            {
                Debug.WriteLine("Error: Zip: \"" + zipFile + "\" <<----");
                return null;
            }
            else
            {
                fileList.Add(zipFile);
                Debug.WriteLine("Zip: \"" + zipFile + "\"");
                Debug.WriteLine("\"AutomaticAccelLogEmailSender\" <<----");
                // The source log is deleted only after a successful zip; if zipping fails, the log
                // stays in place for a later attempt.
                File.Delete(file);
            }
            return fileList;
        }

        /// <summary>
        /// Builds &lt;suite app data&gt;\Email Templates\&lt;name&gt;.xslt. For example,
        /// "CP05GenericEmailTemplate" becomes ...\Email Templates\CP05GenericEmailTemplate.xslt,
        /// because ChangeExtension appends .xslt to a name that has no extension.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            string emailTemplateFolderPath = "Email Templates";
            return Path.Combine(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), emailTemplateFolderPath), Path.ChangeExtension(templateFileName, ".xslt"));
        }

        /// <summary>
        /// Prepares the email template XML string which contains the baisc email template for all emails used within the project
        /// </summary>
        /// <param name="configErrorReport_CRMTFSNumber">The report number to be displayed in the email</param>
        /// <returns>A XML string</returns>
        private string PrepareEmailTemplateXml(string configErrorReport_CRMTFSNumber)
        {
            Debug.WriteLine("Start \"PrepareEmailTemplateXml\" ---->>");

            // The intro text is formatted with the product caption, and Eventname reuses the
            // resource that SendEmail also uses as the subject.
            EmailSerializationClass xml = new EmailSerializationClass
            {
                Intro = String.Format(Resources.CPEmailService_PrepareEmailTemplateXml_Intro, _cpSystem.ProductInfo.ProductCaption),
                Eventname = Resources.PrepareEmailTemplateXml_AutoAccelLog,
                CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress,
                CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo
            };

            // Details
            EmailDetailsSerializationClass emailDetails = new EmailDetailsSerializationClass();
            // The date and time rows show when the XML is prepared, in the current culture's short
            // formats.
            emailDetails.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationDateString, DateTime.Now.ToShortDateString()));
            emailDetails.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationTimeString, DateTime.Now.ToShortTimeString()));
            emailDetails.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationComputerName, Environment.MachineName));
            emailDetails.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationUserName, Environment.UserName));
            // The caller's report number is passed through unchanged as the last detail row.
            emailDetails.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationCRMTFSNumber, configErrorReport_CRMTFSNumber));
            xml.EventDetails.Add(emailDetails);
            Debug.WriteLine("End \"PrepareEmailTemplateXml\" <<----");

            // This XML string is the data that SendEmail passes to the client together with the
            // template path.
            return xml.GetXml();
        }
        #endregion
    }
}
