/*
 * Builds a proof job ticket from page selections keyed by string, a workflow, a service system and
 * a pattern ID, returning a result, a recognized flag and the ticket.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IProofJobTicketCreator
    {
        IQuarorioResult NewProofXml(Dictionary<string, IPageSelectionInfo> files, QUARORIO.Types.IWorkflow workflow, IHfServiceSystem env, Guid patternId, out bool isRecognized, out JobTicket proofXml);        
    }
}
