/*
 * Declares the mail-sending contract: three SendMailAsync overloads, each keyed by a message Guid
 * and returning a string, plus an EmailSent event for reporting outcomes.
 */
using System;

namespace QUARORIO.Shared.Tools.Net.Email
{
    /// <summary>
    /// Holds a single error kind, EmailSend.
    /// </summary>
    public enum EmailError
    {
        EmailSend,
    }

    public interface IEmailClient
    {
        event EventHandler<CPTypes.RemoteProofing.SentEmailEventArgs> EmailSent;
        String SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, 
            string subject, string xsltTemplateFileName, string inputXml);

        String SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject, string xsltTemplateFileName, string inputXml, string[] attachmentPaths);

        String SendMailAsync(Guid messageID, string from, string[] to, string[] cc, string[] bcc, string subject,string body);
    }
}
