/*
 * Describes one OAuth email provider. It holds the client, redirect, authorization, token and
 * scope values, builds the authorization URL and sends mail with an access token.
 */
using System;
using QUARORIO.CPTypes.RemoteProofing;

namespace QUARORIO.CPTypes.Interfaces.RemoteProofing;

public interface IOAuthEmailProvider
{
    string SendEmailByToken(string accessToken, string[] to, string subject, string body, bool isHtml,
        string[] cc, string[] bcc,
        string[] attachmentPaths);
    string GetAuthorizationUrl();
    string ClientId { get; }
    string ClientSecret { get; }
    string RedirectUri { get; }
    string AuthorizationUri { get; }
    string TokenUri { get; }
    string Scope { get; }
    event EventHandler<SentEmailEventArgs>? EmailSent;
}
