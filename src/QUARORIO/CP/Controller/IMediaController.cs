/*
 * Declares operations on PaperTypeClass items with the same shape as ICaliContainerController:
 * reference lookup before deletion or deactivation, activation changes, removal by object or Guid,
 * deactivation by Guid, and progress reporting.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.PaperSettings;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Controller
{
    public interface IMediaController
    {
        /// <summary>
        /// deletedPapers is passed by ref and may be changed for the caller. deactivatedPapers is
        /// passed by value.
        /// </summary>
        List<EntityReferenceList> GetReferencesForCustom(ref List<PaperTypeClass> deletedPapers, List<PaperTypeClass> deactivatedPapers, bool overrideDeactivation);

        List<EntityReferenceList> GetReferences(ref List<PaperTypeClass> papers);

        List<EntityReferenceList> GetReferencesForDeactivation(List<PaperTypeClass> papers);

        bool UpdateActivation(List<PaperTypeClass> papers, ActivationStatus activationStatus);

        bool Remove(List<PaperTypeClass> papers);

        bool Remove(List<Guid> papers);

        event EventHandler<ConsistencyCheck.ProgressChangedEventArgs> ReportProgress;

        void Deactivate(List<Guid> list);
    }
}
