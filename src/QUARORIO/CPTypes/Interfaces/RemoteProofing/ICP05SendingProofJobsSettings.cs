/*
 * Holds the email address for notifications from remote sites and signals requests to edit the
 * remote site list.
 */
using System;
namespace QUARORIO.CPTypes.Interfaces.RemoteProofing
{
    public interface ICP05SendingProofJobsSettings
    {
        string EmailAddress { get; set; }        
        
        event EventHandler<EventArgs>? RemoteSitesEditInvoked;

        void Init();
        void UpdateReceivingEmailNotificationsFromRemoteSites(string emailAddress);
    }
}
