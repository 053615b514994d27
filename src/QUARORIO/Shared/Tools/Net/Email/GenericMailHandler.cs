/*
 * Sends a MailMessage over SMTP with SmtpClient, either synchronously or as a task that nobody
 * awaits. It falls back to System.Web.Mail when the SMTP route fails, or when a credentialed send
 * uses port 465 with SSL. Before each send, the sender, first recipient, body, format, subject,
 * attachments, server and credentials are copied into instance fields, and SendWithSystemWebMail
 * reads from those fields. So any fallback rebuilds whichever mail was kept last. Async outcomes,
 * fallback results included, are reported through EmailSent with the caller's message token. It
 * also renders mail bodies by applying an XSLT file to an XML string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text;
using System.Net.Mail;
using System.ComponentModel;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using MI_MailAttachment = System.Web.Mail.MailAttachment;
using MI_MailFormat = System.Web.Mail.MailFormat;
using MI_MailMessage = System.Web.Mail.MailMessage;
using MI_SmtpMail = System.Web.Mail.SmtpMail;

namespace QUARORIO.Shared.Tools.Net.Email
{
    public class GenericMailHandler
    {
        #region Public Members

        /// <summary>
        /// Authentication scheme name handed to GetCredential. An unset or empty value reads as
        /// "Basic", and that default is stored on the first read.
        /// </summary>
        public String AuthType
        {
            get
            {
                if (string.IsNullOrEmpty(_authType))
                {
                    _authType = AuthenticationSchemes.Basic.ToString();
                }
                return _authType;
            }
            set { _authType = value; }
        }

        /// <summary>
        /// 0 means no port is passed to SmtpClient, which then uses its own default. 465 together
        /// with UseSSL sends credentialed mail through System.Web.Mail first.
        /// </summary>
        public int SmtpPort
        {
            get { return _smtpPort;}
            set { _smtpPort = value; }
        }

        public bool UseSSL
        {
            get { return _useSSL; }
            set { _useSSL = value; }
        }

        #region OnMailSent

        public event EventHandler<SentEmailEventArgs> EmailSent;

        protected virtual void OnEmailSent(SentEmailEventArgs e)
        {
            if (EmailSent != null)
                EmailSent(this, e);
        }

        #endregion

        #endregion

        #region Constants

        /// <summary>
        /// Keys written into the System.Web.Mail message's Fields collection by
        /// SendWithSystemWebMail. EMAIL_MSG_STR instead formats the text of each completion event.
        /// </summary>
        private const string SMTP_SERVER = "http://schemas.microsoft.com/cdo/configuration/smtpserver";
        private const string SMTP_SERVER_PORT = "http://schemas.microsoft.com/cdo/configuration/smtpserverport";
        private const string SEND_USING = "http://schemas.microsoft.com/cdo/configuration/sendusing";
        private const string SMTP_USE_SSL = "http://schemas.microsoft.com/cdo/configuration/smtpusessl";
        private const string SMTP_AUTHENTICATE = "http://schemas.microsoft.com/cdo/configuration/smtpauthenticate";
        private const string SEND_USERNAME = "http://schemas.microsoft.com/cdo/configuration/sendusername";
        private const string SEND_PASSWORD = "http://schemas.microsoft.com/cdo/configuration/sendpassword";
        private const string EMAIL_MSG_STR = "Email with ID - {0} - was sent asynchronously.";

        #endregion
        #region Variables

        /// <summary>
        /// Token of the latest send. The async task copies it before awaiting, so each completion
        /// carries its own token.
        /// </summary>
        private Guid _messageToken;

        private string _authType;
        private int _smtpPort;
        private bool _useSSL;

        # region nested email data for SendWithSystemWebMail
        /// <summary>
        /// Copy of the last mail prepared for sending, overwritten by every send and read only by
        /// the fallback.
        /// </summary>
        private string _serverAddress;
        private string _message;
        private string _from;
        private string _to;
        private string _userName;
        private string _password;
        private MI_MailFormat _mailFormat;
        private string _subject;
        private AttachmentCollection _attachments;

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Parses inputXml with an XmlTextReader whose resolver is null, so external resources the
        /// XML refers to are not fetched. The stylesheet is loaded from the given path, and its
        /// output is collected into a string. Load and transform errors propagate to the caller.
        /// </summary>
        public string GetBodyTemplate(string xsltTemplatePath, string inputXml)
        {
            string bodyText = null;
            using (TextReader reader = new StringReader(inputXml))
            {
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(reader);
                xmlReader.XmlResolver = null;
                XPathDocument ourXmlParam = new XPathDocument(xmlReader);
                XslCompiledTransform xslTran = new XslCompiledTransform();
                xslTran.Load(xsltTemplatePath);
                StringBuilder bodyTextBuilder = new StringBuilder();
                xslTran.Transform(ourXmlParam, null, new StringWriter(bodyTextBuilder));
                bodyText = bodyTextBuilder.ToString();
            }

            return bodyText;
        }

        #region Sending methods

        /// <summary>
        /// The four public sends only choose between sync and async, and between with and without
        /// credentials. Sync sends pass Guid.Empty because they raise no completion event.
        /// </summary>
        public void SendEmail(MailMessage mailMessage, string smtpServerAddress)
        {
            SendMailMessage(mailMessage, smtpServerAddress, false, Guid.Empty);
        }

        public void SendEmail(MailMessage mailMessage, string smtpServerAddress, string username, string password)
        {
            SendMailMessage(mailMessage, smtpServerAddress, false, Guid.Empty, username, password);
        }

        public void SendEmailAsync(MailMessage mailMessage, string smtpServerAddress, Guid messageToken)
        {
            SendMailMessage(mailMessage, smtpServerAddress, true, messageToken);
        }

        public void SendEmailAsync(MailMessage mailMessage, string smtpServerAddress, Guid messageToken, string username, string password)
        {
            SendMailMessage(mailMessage, smtpServerAddress, true, messageToken, username, password);
        }

        /// <summary>
        /// Anonymous route, which makes no System.Web.Mail attempt up front. A sync SmtpClient
        /// failure propagates to the caller, while an async SmtpException is retried through
        /// System.Web.Mail in the completion handler.
        /// </summary>
        private void SendMailMessage(MailMessage mailMessage, string smtpServerAddress, bool sendAsync, Guid messageToken)
        {
            SmtpClient smtp = (_smtpPort != 0) ? new SmtpClient(smtpServerAddress, _smtpPort) : new SmtpClient(smtpServerAddress);
            smtp.EnableSsl = _useSSL;
            _messageToken = messageToken;

            // These fields are copied so the async completion path rebuilds this mail, not a previous one.
            _from = (mailMessage.From != null) ? mailMessage.From.Address : null;
            // Only the first To address is kept, so a fallback send reaches just that recipient;
            // CC and BCC are not kept at all.
            _to = (mailMessage.To.Count > 0) ? mailMessage.To[0].Address : null;
            KeepMailData(mailMessage, smtpServerAddress, null, null);

            if (sendAsync)
            {
                SendMailAsync(smtp, mailMessage);
            }
            else
            {
                smtp.Send(mailMessage);
            }
        }

        /// <summary>
        /// async void: the caller returns at the first await and exceptions cannot reach it. So
        /// every outcome is turned into AsyncCompletedEventArgs and passed to the completion
        /// handler, and a failure is marked cancelled along with its error.
        /// </summary>
        private async void SendMailAsync(SmtpClient smtp, MailMessage mailMessage)
        {
            AsyncCompletedEventArgs e;
            // Read before the await, so a later send that changes _messageToken doesn't change
            // this mail's token.
            Guid messageToken = _messageToken;

            try
            {
                await smtp.SendMailAsync(mailMessage);
                e = new AsyncCompletedEventArgs(null, false, messageToken);
            }
            catch (Exception ex)
            {
                e = new AsyncCompletedEventArgs(ex, true, messageToken);
            }

            Smtp_SendCompleted(smtp, e);
        }

        /// <summary>
        /// Credentialed route. From and To[0] are read without checks, so a message without a
        /// sender or without a To recipient throws here.
        /// </summary>
        private void SendMailMessage(MailMessage mailMessage, string smtpServerAddress, bool sendAsync, Guid messageToken, string username, string password)
        {
            SmtpClient smtp;
            NetworkCredential credentials = new NetworkCredential(username, password); 
            _messageToken = messageToken;

            if (_smtpPort != 0)
            {
                smtp = new SmtpClient(smtpServerAddress, _smtpPort);
                smtp.Credentials = credentials.GetCredential(smtpServerAddress, _smtpPort, AuthType);
            }
            else
            {
                smtp = new SmtpClient(smtpServerAddress); 
                // Without a port, the credential lookup uses the server string as a relative Uri.
                smtp.Credentials = credentials.GetCredential(new Uri(smtpServerAddress, UriKind.Relative), AuthType);
            }

            smtp.EnableSsl = _useSSL; 

            _from = mailMessage.From.Address;
            _to = mailMessage.To[0].Address;
            KeepMailData(mailMessage, smtpServerAddress, username, password);

            bool isSentWithSystemWebMail = false;

            // the SmtpClient is unable to open a connection with the first code blocks below so we need to send using the MI_SmtpMail class
            if (_smtpPort == 465 && _useSSL)
            {
                SendWithSystemWebMail(out isSentWithSystemWebMail);

                // For an async caller, the success event is raised at once, because the
                // System.Web.Mail send above has already run synchronously. If that send failed,
                // the SmtpClient route below is tried instead.
                if (isSentWithSystemWebMail && sendAsync)
                {
                    Smtp_SendCompleted(smtp, new AsyncCompletedEventArgs(null, false, messageToken));
                }
            }

            if (!isSentWithSystemWebMail)
            {

                if (sendAsync)
                {
                    SendMailAsync(smtp, mailMessage);
                }
                else
                {
                    try
                    {
                        smtp.Send(mailMessage);
                    }
                    catch (Exception)
                    {
                        // Skips a second System.Web.Mail attempt when the port 465 with SSL branch
                        // already tried one. If no fallback succeeds, the original SmtpClient
                        // exception is rethrown.
                        if (_smtpPort != 465 || !_useSSL)
                        {
                            SendWithSystemWebMail(out isSentWithSystemWebMail);
                        }

                        if (!isSentWithSystemWebMail)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the rest of the mail, after the sender and first recipient, into the fields
        /// that SendWithSystemWebMail reads.
        /// </summary>
        private void KeepMailData(MailMessage mailMessage, string smtpServerAddress, string username, string password)
        {
            _serverAddress = smtpServerAddress;
            _userName = username;
            _password = password;
            _message = mailMessage.Body;
            _mailFormat = (mailMessage.IsBodyHtml) ? MI_MailFormat.Html : MI_MailFormat.Text;
            _subject = mailMessage.Subject;
            _attachments = mailMessage.Attachments;
        }

        private void Smtp_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Exceptions from the fallback send or from EmailSent subscribers also end here,
                // so a failing subscriber goes unnoticed.
                Smtp_SendCompletedIntern(sender, e);
            }
            catch (Exception)
            {
                // We catch everything because we dnt want any emails' exceptions to reach the main thread or the user
            }
        }

        /// <summary>
        /// Maps the async result to SentEmailEventArgs. A failed-recipient error is reported
        /// without a retry. An SmtpException triggers one System.Web.Mail retry unless port 465
        /// with SSL already used it, and a successful retry leaves the failure text empty. Other
        /// errors get the general message. The original error is passed on unless the retry
        /// succeeded.
        /// </summary>
        private void Smtp_SendCompletedIntern(object sender, AsyncCompletedEventArgs e)
        {
            Guid messageID = (Guid)e.UserState;
            // "B" formats the GUID inside braces, so the text reads "Email with ID - {...} - was
            // sent asynchronously."
            string emailMessage = string.Format(EMAIL_MSG_STR, messageID.ToString("B"));
            string exceptionMessage = string.Empty;
            bool isSentWithSystemWebMail = false;

            // check details of error (if any)
            if (e.Error is SmtpFailedRecipientException)
            {
                exceptionMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpFailedRecipientExceptionMsg);
            }
            else if (e.Error is SmtpException)
            {
                if (_smtpPort != 465 || !_useSSL)
                {
                    try
                    {
                        SendWithSystemWebMail(out isSentWithSystemWebMail);
                    }
                    catch (Exception ex)
                    {
                        // Replaced just below by the resource message, because the retry did not
                        // send.
                        exceptionMessage = ex.Message;
                    }
                }

                if (!isSentWithSystemWebMail)
                {
                    exceptionMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpExceptionMsg);
                }
            }
            else if (e.Error != null)
            {
                exceptionMessage = string.Format(QuarorioNetResources.GeneralExceptionMsg);
            }

            Exception exToPass = null;

            if (!isSentWithSystemWebMail)      // smtp has thrown an exception
            {
                exToPass = e.Error;
            }

            SentEmailEventArgs args = new SentEmailEventArgs(messageID, emailMessage, exToPass, exceptionMessage);

            OnEmailSent(args);
        }

        /// <summary>
        /// Rebuilds the kept mail as a System.Web.Mail message with only one To address. The
        /// server, port, SSL and credential settings are written as Fields entries. Send errors are
        /// swallowed and reported only through the out flag, but exceptions while building the
        /// message still propagate.
        /// </summary>
        private void SendWithSystemWebMail(out bool isSentWithSystemWebMail)
        {
            MI_MailMessage mIMessage = new MI_MailMessage
            {
                To = _to,
                From = _from,
                Body = _message,
                BodyFormat = _mailFormat,
                Subject = _subject
            };

            mIMessage.Fields[SMTP_SERVER] = _serverAddress;
            mIMessage.Fields[SMTP_SERVER_PORT] = _smtpPort;
            mIMessage.Fields[SEND_USING] = 2;
            mIMessage.Fields[SMTP_USE_SSL] = _useSSL ? 1 : 0;
            // The authenticate field is 1 only when a username was kept, so the anonymous route
            // sends without credentials.
            mIMessage.Fields[SMTP_AUTHENTICATE] = string.IsNullOrEmpty(_userName) ? 0 : 1;

            mIMessage.Fields[SEND_USERNAME] = _userName;
            mIMessage.Fields[SEND_PASSWORD] = _password;

            if (_attachments != null)
            {
                // Only attachments whose content stream is a FileStream are carried over,
                // identified by that stream's file name.
                IEnumerable<string> attachmentFilesNames = _attachments.Select(a => a.ContentStream).OfType<FileStream>().Select(fs => fs.Name);

                foreach (string filename in attachmentFilesNames)
                {
                    mIMessage.Attachments.Add(new MI_MailAttachment(filename));
                }
            }

            try
            {
                MI_SmtpMail.Send(mIMessage);
                isSentWithSystemWebMail = true;
            }
            catch
            {
                isSentWithSystemWebMail = false;
            }
        }
        #endregion

        #endregion
    }
}
