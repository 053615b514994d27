/*
 * Sends email with an OAuth2 token for a chosen provider. It exposes the token response and
 * authorization code, reports whether the JWT is valid, can remove the token and raises EmailSent.
 */
using System;
using QUARORIO.CPTypes.RemoteProofing;

namespace QUARORIO.CPTypes.Interfaces.RemoteProofing;

public interface IOAuth2Base
{
    event EventHandler<SentEmailEventArgs>? EmailSent;

    bool IsJwtValid { get; }
    string AuthorizationCode { get; }
    void SetProvider(EmailProviders emailProviders);
    public TokenResponse tokenResponse { get; set; }
    void RemoveTokenFromDB();
    string SendEmailByToken(string accessToken, string[] to, string subject, string body, bool isHtml,
        string[] cc, string[] bcc, string[] attachmentPaths);
    EmailData GetUserData();
}
