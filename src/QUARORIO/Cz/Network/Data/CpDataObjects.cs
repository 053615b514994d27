using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Startup call: tells the service which installation and version connects.
    /// </summary>
    public class CpStartupDataObject
    {
        public string ColorProofSerialNumber { get; set; }

        public string ColorProofVersion { get; set; }
    }

    /// <summary>
    /// Pairing call: the startup data plus the pairing code the user entered; answered with a
    /// <see cref="CzUserVerification"/>.
    /// </summary>
    public class CpPairingStartup : CpStartupDataObject
    {
        public string PairingCode { get; set; }
    }

    /// <summary>
    /// Alive call: asks for the tickets newer than the token; answered with a
    /// <see cref="CzTicketsResultData"/>.
    /// </summary>
    public class CpAliveDataObject
    {
        public long JobTicketsTimestampToken { get; set; }
    }

    /// <summary>
    /// Publishes the workflows the service may offer.
    /// </summary>
    public class CpWorkflowDataObject
    {
        public CpWorkflowDataObject()
        {
            PublishedWorkflows = new List<CpWorkflow>();
        }

        public ICollection<CpWorkflow> PublishedWorkflows { get; set; }
    }

    /// <summary>
    /// Processing call: state changes of job tickets and images.
    /// </summary>
    public class CpProcessingDataObject
    {
        public CpProcessingDataObject()
        {
            JobticketStatusUpdates = new List<CpJobticketStatusUpdate>();
            ImageStatusUpdates = new List<CpImageStatusUpdate>();
        }

        public List<CpJobticketStatusUpdate> JobticketStatusUpdates { get; set; }

        public List<CpImageStatusUpdate> ImageStatusUpdates { get; set; }
    }

    public class CpJobticketStatusUpdate
    {
        public Guid CzJobticketId { get; set; }

        public CzJobTicketState NewStatus { get; set; }

        public string Message { get; set; }
    }

    public class CpImageStatusUpdate
    {
        public Guid CzJobticketId { get; set; }

        public Guid CzImageId { get; set; }

        public CzImageState NewStatus { get; set; }

        public string Message { get; set; }

        public string UserFriendlyName { get; set; }

        public ICollection<CpProofVerificationResult> ProofVerificationResults { get; set; }
    }
}
