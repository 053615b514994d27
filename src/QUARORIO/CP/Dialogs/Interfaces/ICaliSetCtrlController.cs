/*
 * Extends IDialogController with editable collections of related and related imported
 * CaliContainers, a CaliContainer filter, an entity update pool and an IsOCDetail flag.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface ICaliSetCtrlController : IDialogController
    {
        ICaliContainerEditableCollection RelatedCaliContainers { get; }
        ICaliContainerEditableCollection RelatedImportedCaliContainers { get; }
        ICaliContainerFilter CaliContainersFilter { get; }
        IEntityUpdateItemPool EntityUpdates { get; }
        bool IsOCDetail { get; }
    }
}
