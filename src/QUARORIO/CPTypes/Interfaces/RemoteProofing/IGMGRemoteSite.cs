/*
 * Describes one remote site a job can be sent to. It holds the FTP connection with its retry
 * count, a network location, transfer and color management choices, a target printer, optional
 * password protection and email recipients. Sites round-trip through XML with GetXml and SetXml,
 * can be copied with Copy or Clone, and are compared with AreEqual. Password and ConfirmPassword
 * are kept as separate properties.
 */
using System;
namespace QUARORIO.CPTypes.Interfaces.RemoteProofing
{
    public interface IGMGRemoteSite : ICloneable
    {
        Guid ID { get; set; }
        String Name { get; set; }
        string FtpServerUrl { get; set; }
        int FtpPort { get; set; }
        string FtpUserName { get; set; }
        string FtpPassword { get; set; }
        int FtpNumberOfRetries { get; set; }
        string FtpTargetDirectory { get; set; }
        string NetworkLocation { get; set; }
        string Flow { get; set; }
        AutomaticTransferType AutomaticTransferType { get; set; }
        string TargetPrinterName { get; set; }
        ColorManagementType ColorManagement { get; set; }
        bool PasswordProtection { get; set; }
        string Password { get; set; }
        string ConfirmPassword { get; set; }
        bool ReadOnlyJobAndImageSettings { get; set; }
        string EmailTo { get; set; }
        string EmailCc { get; set; }
        string EmailBcc { get; set; }
        
        
        event EventHandler<EventArgs>? RemoteSitesTestInvoked;


        IGMGRemoteSite Copy();
        bool SetXml(string xml);
        String GetXml();
        bool AreEqual(IGMGRemoteSite remoteSiteForCompare);
    }
}
