/*
 * Declares, for printer types given by Guid, reference checks before deletion or deactivation,
 * activation changes and deactivation, with progress reported through ReportProgress.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Controller
{
    public interface IPrinterTypeController
    {
        /// <summary>
        /// printerTypes is passed by ref, so the caller's list may be changed.
        /// </summary>
        List<EntityReferenceList> CheckReferences(ref List<Guid> printerTypes);
        List<EntityReferenceList> CheckReferencesForDeactivation(List<Guid> printerTypes);

        bool UpdateActivation(List<Guid> printerTypes, ActivationStatus activationStatus);

        event EventHandler<ProgressChangedEventArgs> ReportProgress;

        bool Deactivate(List<System.Guid> list);
    }
}
