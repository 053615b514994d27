/*
 * Sends mail through the Microsoft Graph sendMail endpoint with a caller-supplied bearer token,
 * and builds the sign-in URL for an OAuth2 authorization-code flow. SendEmailByToken normalizes
 * recipients, turns existing files into FileAttachment objects, serializes the message and posts
 * it synchronously. It then reports through OnEmailSent, which fires handlers on the thread pool,
 * so they may run after the method has returned.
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
using System.Threading.Tasks;

namespace QUARORIO.Shared.Tools.Net.Email.OAuth2
{
    public class MicrosoftOAuth : IOAuthEmailProvider
    {
        public event EventHandler<CPTypes.RemoteProofing.SentEmailEventArgs> EmailSent;

        /// <summary>
        /// One entry of the message's attachments array; JsonProperty gives the type key its
        /// @-prefixed name, while the other properties serialize under their C# names.
        /// </summary>
        public class FileAttachment
        {
            [JsonProperty("@odata.type")]
            public string ODataType { get; set; } = "#microsoft.graph.fileAttachment";

            public string Name { get; set; } // File name e.g., "document.pdf"

            public string ContentType { get; set; } // e.g., "application/pdf", "image/png"

            public string ContentBytes { get; set; } // Base64-encoded file content
        }

        public string ClientId { get; } = "YOUR_CLIENT_ID";

        public string ClientSecret { get; } = "YOUR_CLIENT_SECRET";

        public string RedirectUri { get; } = "https://login.microsoftonline.com/common/oauth2/nativeclient";

        public string AuthorizationUri { get; } = "https://login.microsoftonline.com/common/oauth2/v2.0/authorize";

        public string TokenUri { get; } = "https://login.microsoftonline.com/common/oauth2/v2.0/token";

        /// <summary>
        /// offline_access asks for a refresh token alongside the access token.
        /// </summary>
        public string Scope { get; } = "https://graph.microsoft.com/Mail.Send offline_access";

        public string GetAuthorizationUrl()
        {
            var queryParams = new Dictionary<string, string>
            {
                { "client_id", ClientId },
                { "scope", Scope },
                { "response_type", "code" },
                { "redirect_uri", RedirectUri },
                { "ui_locales", "en" },
                { "prompt", "login" }
            };

            // Each key and value is escaped separately, so the scope becomes
            // https%3A%2F%2Fgraph.microsoft.com%2FMail.Send%20offline_access; prompt=login forces
            // a fresh sign-in instead of reusing a session.
            var encodedParams = string.Join("&", queryParams.Select(kvp =>
                Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value)));

            return AuthorizationUri + "?" + encodedParams;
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
            cc = cc ?? Array.Empty<string>();
            bcc = bcc ?? Array.Empty<string>();
            attachmentPaths = attachmentPaths ?? Array.Empty<string>();

            // Paths that do not exist are dropped without error; each kept file is read whole and
            // sent as application/octet-stream.
            var attachments = attachmentPaths
                .Where(File.Exists)
                .Select(path => new FileAttachment
                {
                    Name = Path.GetFileName(path),
                    ContentType = "application/octet-stream",
                    ContentBytes = Convert.ToBase64String(File.ReadAllBytes(path))
                })
                .ToArray();

            var emailData = new
            {
                subject = subject,
                body = new
                {
                    contentType = isHtml ? "HTML" : "Text",
                    content = body
                },
                toRecipients = to.Select(email => new
                {
                    emailAddress = new { address = email.Trim() }
                }).ToArray(),
                ccRecipients = cc.Where(email => !string.IsNullOrWhiteSpace(email))
                                .Select(email => new { emailAddress = new { address = email.Trim() } })
                                .ToArray(),
                bccRecipients = bcc.Where(email => !string.IsNullOrWhiteSpace(email))
                                   .Select(email => new { emailAddress = new { address = email.Trim() } })
                                   .ToArray(),
                attachments = attachments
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
                // Blocks on the POST; the HttpClient is disposed after each call.
                var response = client.PostAsync("https://graph.microsoft.com/v1.0/me/sendMail", emailContent).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    OnEmailSent(new CPTypes.RemoteProofing.SentEmailEventArgs(Guid.NewGuid(), "Email sent successfully", null, string.Empty));
                    return "Email sent successfully";
                }
                else
                {
                    // The error body travels only inside the event's exception; the caller gets an
                    // empty string, so an empty return means the send failed.
                    var errorContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    OnEmailSent(new CPTypes.RemoteProofing.SentEmailEventArgs(Guid.NewGuid(), "Failed to send email: Microsoft OAuth2 error.", new Exception("Error sending email: " + errorContent),
                        "Failed to send email: Microsoft OAuth2 error."));
                    return string.Empty;
                }
            }
        }

        public void OnEmailSent(CPTypes.RemoteProofing.SentEmailEventArgs e)
        {
            // The task is not awaited, so exceptions thrown by handlers never reach
            // SendEmailByToken's caller, and handlers that touch UI must marshal back to the UI
            // thread themselves.
            Task.Run(() =>
            {
                EmailSent?.Invoke(this, e);
            });
        }
    }
}
