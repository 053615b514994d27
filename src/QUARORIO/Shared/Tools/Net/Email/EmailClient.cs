/*
 * Sends mail either through an OAuth2 provider's token-based send or through a GenericMailHandler
 * over SMTP, and reports the outcome as a message string rather than by throwing. Every public
 * SendMail and SendMailAsync overload leads into one private worker per style; some overloads
 * first turn an XSLT template plus XML into an HTML body. The worker settles the sender, checks
 * the sender, recipients and attachment files, and builds a MailMessage. It then picks the token
 * path, the credentialed SMTP path or the anonymous SMTP path. Completion events from both the
 * OAuth2 object and the handler are re-raised through this class's EmailSent event.
 */
using System;
using System.Net.Mail; 
using System.IO; 
using System.Text;
using System.Threading.Tasks;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;


namespace QUARORIO.Shared.Tools.Net.Email
{
    /// <summary>
    /// The constructor used decides whether SMTP sends carry a username and password, and nothing
    /// changes that afterwards.
    /// </summary>
    public class EmailClient : IEmailClient
    {
        #region Variables

        /// <summary>
        /// Holds the SMTP port and SSL flag for this client; Port reads through to it, so this
        /// class keeps no port field of its own.
        /// </summary>
        private GenericMailHandler _genericMailHandler;

        private string _server;

        private string _username;

        private string _password;

        /// <summary>
        /// Set only by the constructors: false in the one without credentials and true in the one
        /// with them. The workers use it to choose between the two SMTP send overloads.
        /// </summary>
        private bool _useCredentials;

        #endregion

        #region Properties

        public string Server
        {
            get { return _server; }
        }

        public int Port
        {
            get { return _genericMailHandler.SmtpPort; }
        }

        public string Username
        {
            get { return _username; }
        }

        public string Password
        {
            get { return _password; }
        }

        /// <summary>
        /// Token source checked on every send. When it holds a token response whose provider is not
        /// None, that provider sends the mail instead of SMTP.
        /// </summary>
        private IOAuth2Base OAuth2 { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// oAuth2 must not be null, because its EmailSent event is subscribed at once. Both event
        /// sources are hooked to the same relay, so subscribers to EmailSent hear about token sends
        /// and SMTP sends alike.
        /// </summary>
        public EmailClient(IOAuth2Base oAuth2, string server, int port, bool useSSL)
        {
            OAuth2 = oAuth2;
            OAuth2.EmailSent += GenericMailHandler_EmailSent;

            _genericMailHandler = new GenericMailHandler();
            _genericMailHandler.EmailSent += GenericMailHandler_EmailSent;
            _server = server;
            _genericMailHandler.SmtpPort = port;
            _genericMailHandler.UseSSL = useSSL;
            _useCredentials = false;
        }

        /// <summary>
        /// Same wiring as the constructor above, plus stored credentials that every SMTP send from
        /// this instance passes to the handler.
        /// </summary>
        public EmailClient(IOAuth2Base oAuth2, string server, int port, string username, string password, bool useSSL)
        {
            OAuth2 = oAuth2;
            OAuth2.EmailSent += GenericMailHandler_EmailSent;

            _genericMailHandler = new GenericMailHandler();
            _genericMailHandler.EmailSent += GenericMailHandler_EmailSent;
            _server = server;
            _genericMailHandler.SmtpPort = port;
            _genericMailHandler.UseSSL = useSSL;

            _username = username;
            _password = password;
            _useCredentials = true;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns an empty string on success and a resource message otherwise. The checks run in a
        /// fixed order (sender, To list, address syntax, attachment files), and the first failure
        /// is returned without sending. With a provider token whose user data has an email, that
        /// email replaces the sender and the whole To list, while CC and BCC are kept; for example,
        /// from "a@x" and to ["b@y","c@z"] both become the signed-in user's address.
        /// </summary>
        private string SendMail(string from, string[] to, string[] cc, string[] bcc, string subject, string body, bool isHtml, string[] attachmentPaths)
        {
            string errorMessage = string.Empty;

            try
            {
                MailMessage mailMessage = null;

                if (OAuth2?.tokenResponse != null)
                {

                    if (OAuth2.tokenResponse?.Provider != EmailProviders.None)
                    {
                        var authEmail = OAuth2.GetUserData().Email;
                        if (!string.IsNullOrEmpty(authEmail))
                        {
                            from = authEmail;
                            to = new[] { authEmail };
                        }
                    }
                }

                if (string.IsNullOrEmpty(from))
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedNoSender);

                if (to == null || to.Length == 0)
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedNoRecipients);


                errorMessage = string.Empty;
                // CheckAddresses fills errorMessage with the field name and the offending
                // addresses, and that text is returned as it is.
                if (!CheckAddresses(from, to, cc, bcc, out errorMessage))
                {
                    return errorMessage;
                }

                if (!CheckAttachments(attachmentPaths))
                {
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAttachedFile);
                }


                // The sender is parsed again to keep only its bare address, dropping any display
                // name.
                string mailMessageFromAddress = new MailAddress(from).Address;
                // The To list is passed as one comma-joined string, which MailMessage splits back
                // into recipients.
                string mailMessageRecipientsAddresses = GetRecipientsString(to);

                // The MailMessage is built on every path. The token path sends from the raw arrays
                // instead and does not use it, so it disposes its attachments at once to release their files.
                mailMessage = new MailMessage(mailMessageFromAddress, mailMessageRecipientsAddresses, subject, body);

                AddAddresses(mailMessage.CC, cc);
                AddAddresses(mailMessage.Bcc, bcc);
                mailMessage.IsBodyHtml = isHtml;
                mailMessage.Body = body;
                AddAttachments(mailMessage.Attachments, attachmentPaths);

                // Same test as the sender override above, except that it does not need a user
                // email. A token whose user email is empty still sends through the provider, using
                // the caller's own addresses.
                if (OAuth2?.tokenResponse != null && OAuth2.tokenResponse?.Provider != EmailProviders.None)
                {
                    mailMessage.Attachments.Dispose();
                    // The provider's return value is not read here, so this path returns an empty
                    // string unless the call throws.
                    OAuth2.SendEmailByToken(OAuth2.tokenResponse.AccessToken, to, subject, body, isHtml, cc, bcc, attachmentPaths);
                }
                else if (_useCredentials)
                {
                    _genericMailHandler.SendEmail(mailMessage, _server, _username, _password);
                }
                else
                {
                    _genericMailHandler.SendEmail(mailMessage, _server);
                }

            }
            catch (SmtpFailedRecipientException)
            {
                // Caught ahead of SmtpException because it derives from it; in the other order
                // this more specific message would never be chosen.
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpFailedRecipientExceptionMsg );
            }
            catch (SmtpException)
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpExceptionMsg);
            }
            catch (Exception)
            {
                // Any other exception, whether from building the message or from the send itself,
                // yields the general message with no details.
                errorMessage = string.Format(QuarorioNetResources.GeneralExceptionMsg);
            }

            return errorMessage;
        }

        public string SendMail(string from, string[] to, string[] cc, string[] bcc, string subject, string body)
        {
            return SendMail(from, to, cc, bcc, subject, body, false, null);
        }

        public string SendMail(string from, string[] to, string[] cc, string[] bcc, string subject, string body, string[] attachementPaths)
        {
            return SendMail(from, to, cc, bcc, subject, body, false, attachementPaths);
        }

        /// <summary>
        /// Here the last two strings are a template path and an XML document, not a body; the
        /// transformed result is sent as HTML.
        /// </summary>
        public string SendMail(string from, string[] to, string[] cc, string[] bcc, string subject, string xsltTemplateFileName, string inputXml)
        {
            // The transform runs outside the worker's try block, so a bad template or bad XML
            // throws out of this method instead of becoming a returned message.
            string bodyText = _genericMailHandler.GetBodyTemplate(xsltTemplateFileName, inputXml);

            return SendMail(from, to, cc, bcc, subject, bodyText, true, null);
        }

        public string SendMail(string from, string[] to, string[] cc, string[] bcc, string subject, string xsltTemplateFileName, string inputXml, string[] attachmentPaths)
        {
            string bodyText = _genericMailHandler.GetBodyTemplate(xsltTemplateFileName, inputXml);

            return SendMail(from, to, cc, bcc, subject, bodyText, true, attachmentPaths);
        }

        /// <summary>
        /// Differs from SendMail in three ways. The sender override also needs a valid JWT, and it
        /// keeps a non-empty caller To list. A mail with no To entries but some CC or BCC ones
        /// passes the no-recipients check. SMTP sends are handed to the handler's async send, so
        /// their real outcome arrives later through EmailSent, tagged with messageID.
        /// </summary>
        private string SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string body, bool isHtml, params string[] attachmentPaths)
        {
            string errorMessage = string.Empty;

            try
            {
                MailMessage mailMessage = null;

                if (OAuth2?.tokenResponse != null && OAuth2.tokenResponse?.Provider != EmailProviders.None &&
                    OAuth2?.IsJwtValid == true)
                {
                    var authEmail = OAuth2.GetUserData().Email;
                    if (!string.IsNullOrEmpty(authEmail))
                    {
                        from = authEmail;

                        // For example, to ["", "b@y"] becomes just the user's address, while to
                        // ["b@y"] is kept and the user's address is used only as the sender.
                        if (to == null || to.Length == 0 || string.IsNullOrEmpty(to[0]))
                        {
                            to = new[] { authEmail };
                        }
                    }
                }

                if (string.IsNullOrEmpty(from))
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedNoSender);

                // Only fails when To, CC and BCC are all null or empty; the stricter per-field
                // address checks follow.
                if ((to == null || to.Length == 0) && (cc == null || cc.Length == 0) && (bcc == null || bcc.Length == 0))
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedNoRecipients);


                errorMessage = string.Empty;
                if (!CheckAddresses(from, to, cc, bcc, out errorMessage))
                {
                    return errorMessage;
                }

                if (!CheckAttachments(attachmentPaths))
                {
                    return string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAttachedFile);
                }


                mailMessage = new MailMessage();
                mailMessage.From = new MailAddress(from);
                AddAddresses(mailMessage.To, to);
                AddAddresses(mailMessage.CC, cc);
                AddAddresses(mailMessage.Bcc, bcc);
                mailMessage.Subject = subject;
                mailMessage.IsBodyHtml = isHtml;
                mailMessage.Body = body;
                AddAttachments(mailMessage.Attachments, attachmentPaths);

                if (OAuth2?.tokenResponse != null && OAuth2.tokenResponse?.Provider != EmailProviders.None)
                {
                    // The provider sends from the raw arrays, so the unused message's attachments are
                    // disposed at once to release their files.
                    mailMessage.Attachments.Dispose();
                    // Task.Run plus GetResult blocks this thread until the provider finishes, and
                    // whatever the provider returns becomes this method's result string.
                    errorMessage = Task.Run(() => OAuth2.SendEmailByToken(OAuth2.tokenResponse.AccessToken, to, subject, body, isHtml, cc, bcc, attachmentPaths)).GetAwaiter().GetResult();
                }
                else if (_useCredentials)
                {
                    // The handler may return before the mail goes out, so the text below means
                    // only that no exception reached this point. Success or failure is reported
                    // later through EmailSent.
                    _genericMailHandler.SendEmailAsync(mailMessage, _server, messageID, _username, _password);
                    errorMessage = "Email sent successfully";
                }
                else
                {
                    _genericMailHandler.SendEmailAsync(mailMessage, _server, messageID);
                    errorMessage = "Email sent successfully";
                }

            }
            catch (SmtpFailedRecipientException)
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpFailedRecipientExceptionMsg);
            }
            catch (SmtpException)
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailed, QuarorioNetResources.SmtpExceptionMsg);
            }
            catch (Exception)
            {
                errorMessage = string.Format(QuarorioNetResources.GeneralExceptionMsg);
            }

            return errorMessage;
        }

        public string SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string body)
        {
            return SendMailAsync(messageID, from, to, cc, bcc, subject, body, false, null);
        }

        public string SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string body, string[] attachementPaths)
        {
            return SendMailAsync(messageID, from, to, cc, bcc, subject, body, false, attachementPaths);
        }

        public string SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string xsltTemplateFileName, string inputXml)
        {
            string bodyText = _genericMailHandler.GetBodyTemplate(xsltTemplateFileName, inputXml);

            return SendMailAsync(messageID, from, to, cc, bcc, subject, bodyText, true, null);
        }

        public string SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string xsltTemplateFileName, string inputXml, string[] attachmentPaths)
        {
            string bodyText = _genericMailHandler.GetBodyTemplate(xsltTemplateFileName, inputXml);

            return SendMailAsync(messageID, from, to, cc, bcc, subject, bodyText, true, attachmentPaths);
        }

        #endregion

        #region Helpers

        #region marshalled events

        /// <summary>
        /// Raised for each completion reported by either the handler or the OAuth2 object; the
        /// event args are passed on unchanged.
        /// </summary>
        public event EventHandler<SentEmailEventArgs> EmailSent;

        protected virtual void OnMailSent(SentEmailEventArgs e)
        {
            if (EmailSent != null)
                EmailSent(this, e);
        }

        /// <summary>
        /// Relay shared by both event sources; the original sender is replaced by this client.
        /// </summary>
        private void GenericMailHandler_EmailSent(object sender, SentEmailEventArgs e)
        {
            OnMailSent(e);
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Checks each address by constructing a MailAddress and collects those that throw into a
        /// comma-separated list. A null array passes only when the field is not required, but an
        /// empty array passes even when it is.
        /// </summary>
        private bool CheckAddresses(string[] addresses, out string invalidAddresses, bool isRequiredAddress)
        {
            invalidAddresses = string.Empty;

            // Not required
            if (addresses == null)
                return !isRequiredAddress;

            foreach (string address in addresses)
            {
                try
                {
                    MailAddress mailAddress = new MailAddress(address);

                    if (mailAddress == null)
                    {
                        AddErrorAddress(ref invalidAddresses, address);
                    }
                }
                catch (Exception)
                {
                    AddErrorAddress(ref invalidAddresses, address);
                }
            }

            if (!string.IsNullOrEmpty(invalidAddresses))
            {
                // invalid error addresses
                return false;
            }

            return true;
        }

        private bool CheckAddresses(string from, string[] to, string[] cc, string[] bcc, out string errorMessage)
        {
            errorMessage = string.Empty;

            // checking "from"
            string invalidAddresses = string.Empty;
            // The sender is wrapped in a one-element array so the same loop checks it; a null or
            // empty sender fails parsing and is reported under "From".
            if (!CheckAddresses(new string[] { from }, out invalidAddresses, true))
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAddress, "From", invalidAddresses);
                return false;
            }

            // checking to
            if (!CheckAddresses(to, out invalidAddresses, true))
            {
                // A null To array fails here because To is required; the label tells the user
                // which field held the bad addresses.
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAddress, "To", invalidAddresses);
                return false;
            }

            // checking cc
            if (!CheckAddresses(cc, out invalidAddresses, false))
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAddress, "CC", invalidAddresses);
                return false;
            }

            // checking bcc
            if (!CheckAddresses(bcc, out invalidAddresses, false))
            {
                errorMessage = string.Format(QuarorioNetResources.QuarorioExportImportProgressBar_SendingEmailFailedInvalidAddress, "BCC", invalidAddresses);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds lists like "a, b": the first address is appended bare, and later ones follow ",
        /// ".
        /// </summary>
        private void AddErrorAddress(ref string errAddresses, string address)
        {
            if (string.IsNullOrEmpty(errAddresses))
            {
                errAddresses += address;
            }
            else
            {
                errAddresses += ", " + address;
            }
        }

        /// <summary>
        /// Stops at the first path that File.Exists rejects. A null array means there are no
        /// attachments and passes.
        /// </summary>
        private bool CheckAttachments(string[] attachementPaths)
        {
            bool success = true;

            if (attachementPaths != null)
            {
                foreach (string filePath in attachementPaths)
                {
                    if (!File.Exists(filePath))
                    {
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Appends a comma after each recipient, then trims commas from both ends. For example,
        /// ["a@x","b@y"] becomes "a@x,b@y," and then "a@x,b@y"; a null input yields null.
        /// </summary>
        private string GetRecipientsString(string[] recipients)
        {
            string recipientsString = null;

            if (recipients != null)
            {
                char splitChar = ',';

                StringBuilder recipientsBuilder = new StringBuilder();

                foreach (string recipient in recipients)
                {
                    recipientsBuilder.Append(recipient + splitChar);
                }

                recipientsString = recipientsBuilder.ToString().Trim(splitChar);
            }

            return recipientsString;
        }

        /// <summary>
        /// Skips null or empty entries, so arrays with blanks don't throw here; every other entry
        /// is parsed again after CheckAddresses has accepted it.
        /// </summary>
        private void AddAddresses(MailAddressCollection addressesCollection, string[] addressesArray)
        {
            if (addressesCollection != null && addressesArray != null)
            {
                foreach (string address in addressesArray)
                {
                    if (!string.IsNullOrEmpty(address))
                    {
                        addressesCollection.Add(new MailAddress(address));
                    }
                }
            }
        }

        /// <summary>
        /// Opens each path as an Attachment in the given order; the paths were checked with
        /// File.Exists just before.
        /// </summary>
        private void AddAttachments(AttachmentCollection attachmentsCollection, string[] attachmentsArray)
        {
            if (attachmentsCollection != null && attachmentsArray != null)
            {
                foreach (string attachmentPath in attachmentsArray)
                {
                    attachmentsCollection.Add(new Attachment(attachmentPath));
                }
            }
        }

        #endregion

        #endregion
    }
}
