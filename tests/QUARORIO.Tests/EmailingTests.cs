using System;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.Shared.Tools.Net.Email;
using Xunit;

namespace QUARORIO.Tests
{
    // Mails of the program (job, hotfolder and printer notices go through EmailClient.SendMailAsync) sent through the
    // signed-in mail provider, whose service is not here: it sends from the attachment paths it is given.
    public class EmailingTests
    {
        private sealed class Provider : IOAuth2Base
        {
            public event EventHandler<SentEmailEventArgs> EmailSent { add { } remove { } }
            public bool IsJwtValid => true;
            public string AuthorizationCode => null;
            public void SetProvider(EmailProviders emailProviders) { }
            public TokenResponse tokenResponse { get; set; } = new TokenResponse { AccessToken = "token", Provider = EmailProviders.Microsoft };
            public void RemoveTokenFromDB() { }
            public string SendEmailByToken(string accessToken, string[] to, string subject, string body, bool isHtml, string[] cc, string[] bcc, string[] attachmentPaths) => string.Empty;
            public EmailData GetUserData() => new EmailData { Email = "proof@example.com" };
        }

        // The attached file is free again once the mail is handed to the provider.
        [Fact]
        public void AttachmentIsReleasedAfterAMailThroughTheProvider()
        {
            string file = Path.GetTempFileName();
            try
            {
                var client = new EmailClient(new Provider(), "localhost", 25, false);
                Assert.Equal(string.Empty, client.SendMailAsync(Guid.NewGuid(), "proof@example.com", new[] { "user@example.com" }, null, null, "Job printed", "The job is printed.", new[] { file }));

                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
