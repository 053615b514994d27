/*
 * Builds and sends a status email about one printer calibration run to the system alert address,
 * using the CP05 email settings of the shared ICPSystem. StartProcessing runs SetCredentials to
 * create a fresh EmailClient. SendCalibrationStatisticsEmail then picks the subject from the
 * success and cancel flags, builds the details XML and starts an asynchronous send with the
 * generic XSLT template. _emailClient_EmailSent later logs the outcome as an application event and
 * raises ProcessingFinished. If no client can be built, StartProcessing logs a failure and raises
 * ProcessingFinished at once instead of throwing. An error text returned by the send call is still
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BasicTypes.Emailing;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Tools;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Class for the email sending of a printer calibration statistics
    /// </summary>
    public class CPPrinterCalibrationStatisticsEmailSender : IDisposable
    {
        #region Fields
        /// <summary>
        /// Supplies the email settings, the alert recipients, the product info and the database for
        /// application events; it is never null after construction.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Rebuilt by every SetCredentials call; it is null when the configured port is not
        /// positive.
        /// </summary>
        private EmailClient _emailClient;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="cpSystem">CPSystem object</param>
        public CPPrinterCalibrationStatisticsEmailSender(ICPSystem cpSystem)
        {
            Debug.WriteLine("Start \"CPPrinterCalibrationStatisticsEmailSender\" ---->>");
            if (cpSystem == null)
            {
                Debug.WriteLine("Error: cpSystem = null; End \"CPPrinterCalibrationStatisticsEmailSender\" <<----");
                throw new ArgumentNullException("cpSystem");
            }
            _cpSystem = cpSystem;
            Debug.WriteLine("End \"CPPrinterCalibrationStatisticsEmailSender\" <<----");
        }
        #endregion
    
        #region Destructor
        /// <summary>
        /// Destructor of the class	
        /// </summary>
        ~CPPrinterCalibrationStatisticsEmailSender()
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
            // Skips raising the event when no handler is attached.
            if (ProcessingFinished != null)
            {
                ProcessingFinished(this, new EventArgs()); // Raise the event
            }
        }
        #endregion

        #region Processing
        /// <summary>
        /// Creates and sends a status information email
        /// </summary>
        public void StartProcessing(DateTime date, string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice, double dEavg, double dEmax, double dLavg, double dLmax, bool successful, bool isCanceled, string warningText = "")
        {
            Debug.WriteLine("Start \"StartProcessing\" ---->>");
            // Must run first, because SendCalibrationStatisticsEmail relies on the client it
            // creates and on the EmailSent hook.
            SetCredentials();          
            // Null only after a port of 0 or below. This path raises ProcessingFinished
            // synchronously, so listeners can clean up even though nothing was sent.
            if (_emailClient == null)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_CalibrationStatisticsEmail_SendingFailed);
                OnProcessingFinished();
                Debug.WriteLine("End \"StartProcessing\" <<----");
                return;
            }
            SendCalibrationStatisticsEmail(date, printerName, printerType, media, caliSet, caliSource, measurementDevice, dEavg, dEmax, dLavg, dLmax, successful, isCanceled, warningText);
            Debug.WriteLine("End \"StartProcessing\" <<----");
        }
        #endregion

        #region Send Email
        /// <summary>
        /// EmailClient EmailSent method (is called in separate thread)
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        void _emailClient_EmailSent(object sender, CPTypes.RemoteProofing.SentEmailEventArgs e)
        {
            Debug.WriteLine("Start \"_emailClient_EmailSent\" ---->>");
            // A null Error is treated as success. Each branch writes its own application event and
            // traces the message ID.
            if (e.Error == null)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_CalibrationStatisticsEmail_Sent);
                if (!string.IsNullOrEmpty(e.Message))
                    Trace.TraceInformation("Email message" + e.Message);
                Trace.TraceInformation("Email ID " + e.MessageID);
            }
            else
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_CalibrationStatisticsEmail_SendingFailed);
                Trace.TraceError(e.Error.ToString());
                if (!string.IsNullOrEmpty(e.Message))
                    Trace.TraceError("Email error message " + e.Message);
                Trace.TraceError("Email Id " + e.MessageID);
            }
            // Reached on both branches, so ProcessingFinished fires exactly once for each
            // asynchronous result.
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
            // Reset first so that a rejected port leaves no client from an earlier call.
            _emailClient = null;

            // Only the port is validated. For example, SmtpPort 0 returns here, while an empty
            // server name is passed on unchanged.
            if (smtpPort <= 0)
            {
                Trace.TraceWarning("Smtp and port information not correct");
                Debug.WriteLine("Error: \"CPPrinterCalibrationStatisticsEmailSender\" <<----");
                return;
            }

            // An empty user name or password selects the constructor without credentials; only
            // when both are present is the credential overload used.
            if (string.IsNullOrEmpty(senderUserName) || string.IsNullOrEmpty(password))
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, useSSL);
            else
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, smtpServer, smtpPort, senderUserName, password, useSSL);

            // The handler is attached to each newly created client, so results from this client
            // come back to this instance.
            _emailClient.EmailSent += _emailClient_EmailSent;
            Debug.WriteLine("End \"SetCredentials\" <<----");
        }

        /// <summary>
        /// Gets the EmailClient specific settings for sender email address from the cp.system table and sends email notification
        /// </summary>
        private void SendCalibrationStatisticsEmail(DateTime date, string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice, double dEavg, double dEmax, double dLavg, double dLmax, bool successful, bool isCanceled, string warningText = "")
        {
            Debug.WriteLine("Start \"SendCalibrationStatisticsEmail\" ---->>");

            // The system alert addresses become the To list; if this value is empty, the mail is
            // sent with no To recipient.
            string ccCopyTo = _cpSystem.SystemAlertEmail.ToEmailAddress;
            string copyTo_CA04Settings = null;
            string cacopyTo = null;
            string bccCopyTo = null;
            const char splitter = ';';
            const char splitter2 = ',';

            string templateFileName = DetermineTemplateFilePath("CP05GenericEmailTemplate");
            string fromAddress = _cpSystem.CP05EmailSettings.SenderEmailAddress;
            string[] toAdresses = new string[0];
            string[] ccAdresses = new string[0];
            string[] bccAdresses = new string[0];

            if (!string.IsNullOrEmpty(ccCopyTo))
            {
                if (!string.IsNullOrEmpty(bccCopyTo))
                {
                    ccCopyTo = ccCopyTo + ", " + bccCopyTo;
                }
                // Splits on ';' and ','. For example, "a@x, b@y;c@z" yields "a@x", " b@y" and
                // "c@z", and the space is kept.
                toAdresses = ccCopyTo.Split(splitter,splitter2);
            }

            if (!string.IsNullOrEmpty(copyTo_CA04Settings))
            {
                if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                {
                    copyTo_CA04Settings = copyTo_CA04Settings + ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                }
                ccAdresses = copyTo_CA04Settings.Split(splitter,splitter2);
            }

            if (!string.IsNullOrEmpty(cacopyTo))
            {
                bccAdresses = cacopyTo.Split(splitter,splitter2);
            }

            string xml = PrepareEmailTemplateXml(date, printerName, printerType, media, caliSet, caliSource, measurementDevice, dEavg, dEmax, dLavg, dLmax, successful, isCanceled, warningText);
            List<string> attachments = new List<string>();
            string emailID = string.Empty;
            string eventName;
            // successful takes precedence over isCanceled. For example, successful=true with
            // isCanceled=true gives the success subject; only a failed run is split into failed or
            // canceled, and the canceled case uses the canceled intro resource as its subject.
            if (successful)
            {
                eventName = Resources.PrinterCalibrationStatus_Email_Subject_Success;
            }
            else
            {
                if (!isCanceled)
                {
                    eventName = Resources.PrinterCalibrationStatus_Email_Subject_Failed;
                }
                else
                {
                    eventName = Resources.PrinterCalibrationStatus_Email_Intro_Canceled;
                }
            }

            // The attachment list is built empty just above, so the count decides between the two
            // send overloads.
            if (attachments.Count == 0)
                emailID = _emailClient.SendMailAsync(Guid.NewGuid(), fromAddress, toAdresses, ccAdresses, bccAdresses, eventName, templateFileName, xml);
            else
                emailID = _emailClient.SendMailAsync(Guid.NewGuid(), fromAddress, toAdresses, ccAdresses, bccAdresses, eventName, templateFileName, xml, attachments.ToArray());

            // An empty return counts as an accepted send. Any other text is logged as a
            // failed-sending event and thrown as the exception message, and ProcessingFinished is
            // not raised on this path.
            if (!String.IsNullOrEmpty(emailID))
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_CalibrationStatisticsEmail_SendingFailed);
                throw new Exception(emailID);
            }

            Debug.WriteLine("End \"SendCalibrationStatisticsEmail\" <<----");
        }

        /// <summary>
        /// Gives &lt;suite app data&gt;\Email Templates\&lt;name&gt;.xslt; for example,
        /// "CP05GenericEmailTemplate" becomes ...\Email Templates\CP05GenericEmailTemplate.xslt.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            string emailTemplateFolderPath = "Email Templates";
            return Path.Combine(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), emailTemplateFolderPath), Path.ChangeExtension(templateFileName, ".xslt"));
        }

        /// <summary>
        /// Prepares the email template XML string which contains the baisc email template for all emails used within the project
        /// </summary>
        /// <param name="successful">Whether the calibration succeeded</param>
        /// <param name="isCanceled">Whether the calibration was canceled</param>
        /// <returns>A XML string</returns>
        private string PrepareEmailTemplateXml(DateTime date, string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice, double dEavg, double dEmax, double dLavg, double dLmax, bool successful, bool isCanceled, string warningText = "")
        {
            Debug.WriteLine("Start \"PrepareEmailTemplateXml\" ---->>");
            var xml = new global::BasicTypes.Emailing.EmailSerializationClass();
            // The intro and both disclaimer texts are formatted with the product caption.
            xml.Intro = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_Intro, _cpSystem.ProductInfo.ProductCaption);
            // Uses the same precedence as the subject: success first, then failed, then canceled.
            if (successful)
            {
                xml.Eventname = Resources.PrinterCalibrationStatus_Email_Intro_Success;
            }
            else
            {
                if (!isCanceled)
                {
                    xml.Eventname = Resources.PrinterCalibrationStatus_Email_Intro_Failed;
                }
                else
                {
                    xml.Eventname = Resources.PrinterCalibrationStatus_Email_Intro_Canceled;
                }
            }
            // Passed through as given; it is empty when the caller omits the argument.
            xml.WarningText = warningText;
            xml.Disclaimerexplanation = String.Format(Resources.PrepareEmailTemplateXml_Disclaimerexplanation, _cpSystem.ProductInfo.ProductCaption);
            xml.Disclaimeraction = String.Format(Resources.PrepareEmailTemplateXml_Disclaimeraction, _cpSystem.ProductInfo.ProductCaption);
            xml.CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress;
            xml.CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo;
            // Proof Details
            var emailDetails = new global::BasicTypes.Emailing.EmailDetailsSerializationClass();
            // The date and time come from the caller's date, not the current clock, and use the
            // current culture's short formats.
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationDateString, date.ToShortDateString()));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationTimeString, date.ToShortTimeString()));
            // The machine name is that of the computer running this code.
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationRemoteComputerName, Environment.MachineName));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationCaliSource, caliSource));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationPrinterName, printerName));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationPrinterType, printerType));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.SendEmailNotificationProofMediaString, media));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.PrinterCalibrationStatus_Email_CaliSetDetail, caliSet));
            emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.PrinterCalibrationStatus_Email_MeasurementDeviceDetail, measurementDevice));
            // The four dE/dL rows appear only if at least one value is nonzero. If all four are 0
            // they are left out; dEavg 0.5 with the rest at 0 shows "0.50", "0.00", "0.00" and
            // "0.00", using the current culture's decimal separator.
            if (dEavg != 0 || dEmax != 0 || dLavg != 0 || dLmax != 0)
            {
                emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.CaliSetDetailsAveragedE, string.Format("{0:0.00}", dEavg)));
                emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.CaliSetDetailsMaxiumdE, string.Format("{0:0.00}", dEmax)));
                emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.CaliSetDetailsAveragedL, string.Format("{0:0.00}", dLavg)));
                emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.CaliSetDetailsMaximumdL, string.Format("{0:0.00}", dLmax)));
            }
            // The status row follows the same success, failed, canceled order as the subject and
            // Eventname.
            if (successful)
            {
                emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.PrinterCalibrationStatus_Email_StatusDetail, Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Success));
            }
            else
            {
                if (!isCanceled)
                {
                    emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.PrinterCalibrationStatus_Email_StatusDetail, Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Failed));
                }
                else
                {
                    emailDetails.Details.Add(new global::BasicTypes.Emailing.EmailDetailSerializationClass(Resources.PrinterCalibrationStatus_Email_StatusDetail, Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Canceled));
                }
            }

            xml.EventDetails.Add(emailDetails);
            Debug.WriteLine("End \"PrepareEmailTemplateXml\" <<----");
            // The serialized XML is the data that the send call renders through the XSLT template.
            return xml.GetXml();
        }       
        #endregion
    }
}
