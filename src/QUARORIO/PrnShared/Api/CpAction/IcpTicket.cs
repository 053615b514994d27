/*
 * Describes a print ticket that carries its identity, target printer, action type, purpose and
 * priority, and raises property-change notifications; callers can read cancellation state but set
 * it only by request.
 */
using System;
using System.ComponentModel;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;

namespace QUARORIO.PrnShared.Api.CpAction
{
    public interface IcpTicket : INotifyPropertyChanged
    {
        Guid ID { get; set; }

        Guid PrinterID { get; set; }

        Type ActionType { get; set; }

        DateTime Created { get; set; }

        string OptionalSerialNr { get; set; }

        PrintJobPurpose PrintJobType { get; set; }
        int Priority { get; set; }

        bool CancelRequested { get; }

        CpCancellationReason CancellationReason { get; }


        /// <summary>
        /// Within this interface, the only route to CancelRequested and CancellationReason, since
        /// both are getter-only.
        /// </summary>
        void RequestCancel(CpCancellationReason reason);
    }
}
