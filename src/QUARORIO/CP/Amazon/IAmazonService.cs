using System;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// The cloud connection of the program: its settings, the storage clients, the sign-in and
    /// connection state, and the calibration results sent to the portal.
    /// </summary>
    public interface IAmazonService
    {
        IAmazonServiceSettings Settings { get; }

        ICPAmazonS3 AmazonS3Profile { get; }

        ICPAmazonS3 AmazonS3CpGo { get; }

        bool IsAuthorized { get; }

        bool IsLicensed { get; }

        bool IsConnected { get; }

        event EventHandler AuthChanged;

        event EventHandler ConnectionChanged;

        void SendAcwResultAsync(IAutoCaliWizardManagerBase wizardManager, IFinaliseCaliStateBase state);
    }
}
