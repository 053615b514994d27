/*
 * Sends one message through the Microsoft Graph sendMail endpoint with a caller-supplied bearer
 * token, and reports the outcome both as a returned string and through EmailSent. SendEmailByToken
 * shapes recipients, body and attachments into Graph's JSON message layout, posts it synchronously
 * and calls OnEmailSent before returning. GetAuthorizationUrl and the endpoint properties describe
 * the sign-in that yields the token.
 */
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace QUARORIO.Shared.Tools.Net.Email.OAuth2
{
    public class GoogleOAuth : IOAuthEmailProvider
    {
        public event EventHandler<CPTypes.RemoteProofing.SentEmailEventArgs> EmailSent;

        public string ClientId { get; } = "YOUR_CLIENT_ID";

        public string ClientSecret { get; } = "YOUR_CLIENT_SECRET";

        public string RedirectUri { get; } = "https://login.microsoftonline.com/common/oauth2/nativeclient";

        public string AuthorizationUri { get; } = "https://login.microsoftonline.com/common/oauth2/v2.0/authorize";

        public string TokenUri { get; } = "https://login.microsoftonline.com/common/oauth2/v2.0/token";

        public string Scope { get; } = "Mail.Send";

        /// <summary>
        /// Appends each parameter to AuthorizationUri exactly as stored, in a fixed order;
        /// response_type=code requests an authorization code that is sent back to RedirectUri.
        /// </summary>
        public string GetAuthorizationUrl()
        {
            return AuthorizationUri
                + "?client_id=" + ClientId
                + "&scope=" + Scope
                + "&response_type=code"
                + "&redirect_uri=" + RedirectUri
                + "&ui_locales=en";
        }

        public string SendEmailByToken(
            string accessToken,
            string[] to,
            string subject,
            string body,
            bool isHtml,
            string[] cc,
            string[] bcc,
            string[] attachmentPaths)
        {
            // Anonymous objects serialize under their member names, which match Graph's field
            // names. Null cc, bcc and attachment lists become empty arrays, but to must be
            // non-null. Each attachment path is read whole and base64-encoded here, so a missing
            // file throws before any request is sent.
            var emailData = new
            {
                subject = subject,
                body = new
                {
                    contentType = isHtml ? "HTML" : "Text",
                    content = body
                },
                toRecipients = to.Select(a =>
                        new
                        {
                            emailAddress = new { address = a }
                        }).ToArray(),
                ccRecipients = (cc ?? new string[0]).Select(a => new { emailAddress = new { address = a } }).ToArray(),
                bccRecipients = (bcc ?? new string[0]).Select(a => new { emailAddress = new { address = a } }).ToArray(),
                attachments = (attachmentPaths ?? new string[0]).Select(p => new Dictionary<string, object>
                    {
                        { "@odata.type", "#microsoft.graph.fileAttachment" },
                        { "name", Path.GetFileName(p) },
                        { "contentBytes", Convert.ToBase64String(File.ReadAllBytes(p)) }
                    }).ToArray()
            };

            var jsonContent = new
            {
                message = emailData,
                saveToSentItems = "true"
            };

            var emailContent = new StringContent(JsonConvert.SerializeObject(jsonContent), Encoding.UTF8, "application/json");

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                // Blocks on the POST to keep the method synchronous; a new HttpClient is created
                // and disposed for each call.
                var response = client.PostAsync("https://graph.microsoft.com/v1.0/me/sendMail", emailContent).GetAwaiter().GetResult();
                // Both outcomes raise EmailSent with a fresh Guid: success passes a null
                // exception, and failure wraps the response body in an Exception. The returned
                // text repeats that body, so callers can tell the outcomes apart.
                if (response.IsSuccessStatusCode)
                {
                    OnEmailSent(new CPTypes.RemoteProofing.SentEmailEventArgs(Guid.NewGuid(), "Email sent successfully", null, string.Empty));
                    return "Email sent successfully";
                }
                else
                {
                    var errorContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    OnEmailSent(new CPTypes.RemoteProofing.SentEmailEventArgs(Guid.NewGuid(), string.Empty, new Exception("Error sending email: " + errorContent), string.Empty));
                    return "Error sending email: " + errorContent;
                }
            }
        }
        /// <summary>
        /// Invokes handlers synchronously on the calling thread; with no subscribers it does
        /// nothing.
        /// </summary>
        public void OnEmailSent(CPTypes.RemoteProofing.SentEmailEventArgs e)
        {
            EmailSent?.Invoke(this, e);
        }
    }
}
