/*
 * Locks resources by Guid for a session and a named consumer, either exclusively or not, and lets
 * callers ask whether consumers are active. Results come back as an IQuarorioResult, and the lock
 * or activity outcome comes back in an out bool.
 */
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces
{
    #region Enums

    public enum ResourceConsumerID
    {
        Unknown = 0,
        Any = 1,
        CaliWizard = 2,
        AutoCaliWizard = 3,
        RemoteCaliWizard = 4,
        ManualJobManager = 5,
        OutputPage = 6,
        DatabasePage = 7,
        SystemCaliContPage = 8,
        SystemMediaPage = 9,
        /// <summary>
        /// From here on values are implicit: SpotColorIterationWizard is 10, SoftProof 11, and so
        /// on up to XRelGenerationConsumer at 18, so inserting a member shifts all later ones.
        /// </summary>
        SpotColorIterationWizard,
        SoftProof,
        LocalSpotColorLoadOrIteration,
        ConsumerViaCaliWizard,
        RemoteCWService,
        TestConsumerID,
        PatchTableGenerationConsumer,
        RelCalibrationServerConsumer,
        XRelGenerationConsumer,
    }

    #endregion

    public interface ISystemResourceManager
    {
        IQuarorioResult ExclusivelyLockResource(Guid sessionID, IList<Guid> resourceIDs, ResourceConsumerID consumerID, string comment, out bool locked);
        IQuarorioResult LockResources(Guid sessionID, IList<Guid> resourceIDs, ResourceConsumerID consumerID, string comment, out bool locked);
        /// <summary>
        /// Takes only the session id, not any resource ids.
        /// </summary>
        void UnLockResources(Guid sessionID);
        IQuarorioResult QueryConsumer(ResourceConsumerID consumerID, out bool active);
        bool IsCaliWizardRunning();
        IQuarorioResult QueryConsumersResource(List<ResourceConsumerID> consumerID, Guid resourceID, out bool active);
        IQuarorioResult ResetResourceLocking();

    }
}
