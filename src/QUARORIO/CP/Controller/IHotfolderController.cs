/*
 * Declares hotfolder creation, parent folder validation and migration of selected hotfolders.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.Types;

namespace QUARORIO.CP.Controller
{
    public interface IHotfolderController
    {
        IHotfolder CreateDefaultHotfolder();
        /// <summary>
        /// Results come back through a ref list and two ref dictionaries keyed by
        /// HFValidationErrorTypes: hfNotCompatible and hfNotCompatibleButHold.
        /// </summary>
        void ValidateHotfoldersForMigration(IHotfolder hotfolder, ref IList<IHotfolder> hfForMigration, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatible, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatibleButHold);
        void MigrateHotfolders(Guid hfId, List<Guid> selectedHotfolders);
        bool IfValidParentFolder(IHotfolder hotfolder);
    }
}
