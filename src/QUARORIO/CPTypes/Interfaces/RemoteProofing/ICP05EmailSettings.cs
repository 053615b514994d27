/*
 * Holds SMTP settings for sending email, plus an OAuth2 object and a validity flag.
 * UpdateCP05EmailSettings sets server, credentials, sender, port and SSL in one call.
 */
namespace QUARORIO.CPTypes.Interfaces.RemoteProofing
{
    public interface ICP05EmailSettings
    {
        IOAuth2Base oAuth { get; set; }
        bool IsValidEmailSettings { get; }
        string SmtpServer { get; set; }
        int SmtpPort { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string SenderEmailAddress { get; set; }
        bool UseSSL { get; set; }
        void Init();
        void UpdateCP05EmailSettings(string smtpServerAddress, string userName, string password, string senderEmailAddress, int smtpPort, bool useSSL);
    }
}
