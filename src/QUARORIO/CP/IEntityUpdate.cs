using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP
{
    /// <summary>
    /// Keeps the system's entities up to date: activation, loading updates from the update
    /// sources, uploading and tracking changed entities.
    /// </summary>
    public interface IEntityUpdate
    {
        IEntityActivation Activation { get; }

        IFileLoadService FileLoadService { get; }

        IUploadController UploadController { get; }

        IEntityChangeController EntityChangeController { get; }

        IEntityUpdateItemPool EntityUpdateItemPool { get; }

        /// <summary>
        /// IDs of entities for which new updates are available.
        /// </summary>
        List<Guid> GetNewEntitiesForUpdate();
    }
}
