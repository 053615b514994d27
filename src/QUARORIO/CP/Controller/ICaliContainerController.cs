/*
 * Declares operations on CaliContainers. It gathers entity references before deletion or
 * deactivation, changes activation status, removes containers by object or by Guid, and reports
 * progress through ReportProgress.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.EntityChange;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Controller
{
    public interface ICaliContainerController
    {
        /// <summary>
        /// deletedCaliSets is passed by ref, so an implementation may change or replace the
        /// caller's list. deactivatedCaliSets is passed by value.
        /// </summary>
        List<EntityReferenceList> GetReferencesForCustom(ref List<CaliContainer> deletedCaliSets, List<CaliContainer> deactivatedCaliSets, bool overrideDeactivation);

        List<EntityReferenceList> GetReferences(ref List<CaliContainer> caliSets);

        List<EntityReferenceList> GetReferencesExcludeHistoryJobs(ref List<CaliContainer> caliSets);

        List<EntityReferenceList> GetReferencesForDeactivation(List<CaliContainer> caliSets);

        bool UpdateActivation(List<CaliContainer> caliSets, CPTypes.ActivationStatus activationStatus);

        bool Remove(List<CaliContainer> calis);

        bool Remove(List<Guid> calis);

        event EventHandler<ProgressChangedEventArgs> ReportProgress;

        void Deactivate(List<System.Guid> list);
    }
}
