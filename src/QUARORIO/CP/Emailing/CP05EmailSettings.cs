/*
 * Extends CP05EmailBase with two entries for the outgoing email notification settings. The first
 * is a provider choice that reads from and writes to the OAuth state. The second is a
 * button-backed property that sends a test mail with the current settings. The test mail goes from
 * and to SenderEmailAddress. An error text returned at once and an error reported later by the
 * client are both shown in warning message boxes.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Localized.Resources.Properties;
namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Hidden from COM. The SMTP fields, oAuth and _productInfo used below are inherited from the
    /// base class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CP05EmailSettings : global::CPTools.Pools.Base.CP05EmailBase
    {
        #region Construction
        public CP05EmailSettings(QUARORIO.Db.IDbCommon2 dbCommon, QUARORIO.CPTypes.ProductInfo.IProductInfo productInfo) : base(dbCommon, productInfo)
        {
        } 
        #endregion Construction

        #region Mandatory Notifications (Server)
        [QUARORIO.Tools.Attributes.QUARORIODisplayAttribute("Use OAuth2", "Outgoing E-Mail Notifications",  "", ResourceType = typeof(Resources), DisplayNameSearchValue = "", CategoryNameSearchValue = "", DisplayDescriptionSearchValue = "", Priority = 4, ContainsDefaultValue=true)]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroupAttribute(new string[] { "Outgoing E-Mail Notifications" }, Priority = 5)]
        public EmailProviders EmailProvider
        {
            get
            {
                // Reports None while no token response exists; otherwise it returns the provider
                // stored with the token.
                return oAuth.tokenResponse?.Provider ?? EmailProviders.None;
            }
            set
            {
                oAuth.SetProvider(value);
            }
        }

        [QUARORIO.Tools.Attributes.QUARORIOView("QuarorioCustomButtonViewControl", true, 150, "Name=SendTestEmail, IndentFromLeft=10, Text=Send Test Email", typeof(Resources), "CP05EmailSettings_SendTestEmailBtn_Text", "CP05EmailSettings_SendTestEmailBtn_Text")]
        [QUARORIO.Tools.Attributes.QUARORIODisplayAttribute("Send Test Email", "Outgoing E-Mail Notifications", "Send Test Email to check if notification by email is working properly.", ResourceType = typeof(Resources), DisplayNameSearchValue = "SendTestEmailNotificationSettingsDisplayName", CategoryNameSearchValue = "EmailNotificationSettings", DisplayDescriptionSearchValue = "SendTestEmailNotificationSettingsDescription", Priority = 0)]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroupAttribute(new string[] { "Outgoing E-Mail Notifications" }, Priority = 5)]
        public string SendTestEmail
        {
            get
            {
                // Always empty, because the property exists only to be assigned.
                return string.Empty;
            }
            set
            {
                // Any assignment, whatever its value, triggers a test send, and the value itself
                // is discarded.
                SendTestEmailClicked();
            }
        }

        private void SendTestEmailClicked()
        {
            string emailID = string.Empty;
            string[] toAdresses = { };

            // Unlike the sender classes, this always uses the credential overload, even when the
            // user name or password is empty.
            EmailClient client = new EmailClient(oAuth, SmtpServer, SmtpPort, UserName, Password, UseSSL);
            client.EmailSent += client_EmailSent;

            Guid emailGuid = Guid.NewGuid();
            string emailSubject = string.Format(Resources.SendTestEmailSubject, _productInfo.ProductCaption);
            string emailBody = string.Format(Resources.SendTestEmailBody, _productInfo.ProductCaption);
            toAdresses = new[] { SenderEmailAddress };
            // Uses the plain-body overload with null cc and bcc. The sender address is also the
            // only recipient, so a successful test arrives in the configured mailbox.
            emailID = client.SendMailAsync(emailGuid, SenderEmailAddress, toAdresses, null, null, emailSubject, emailBody);
            // A non-empty return is shown at once as a warning; errors that occur later arrive
            // through client_EmailSent.
            if (emailID != String.Empty)
            {
                MessageBox.Show(emailID,String.Concat(_productInfo.ProductCaption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void client_EmailSent(object sender, CPTypes.RemoteProofing.SentEmailEventArgs e)
        {

            // Only failures are shown, using CustomErrorMessage; a successful send produces no
            // message.
            if (e.Error != null)
            {
                MessageBox.Show(e.CustomErrorMessage,String.Concat(_productInfo.ProductCaption),MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        } 
        #endregion Mandatory Notifications (Server)
    }
}
