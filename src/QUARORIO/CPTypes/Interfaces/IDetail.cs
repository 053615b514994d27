using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Indicates some special informations for Entities send via canges endpoints
    /// </summary>
    public interface IDetail : IEntity
    {
        bool IsQUARORIO { get; }

        ActivationStatus ActivationStatus { get; set; }

        string Version { get; }

        string ParentName { get; }

        Guid ParentID { get; }

        /// <summary>
        /// The list property has no setter; IDs are added one at a time through AddCaliContainer.
        /// </summary>
        List<Guid> CaliContainerIDs { get; }

        DateTime InstallationDate { get; }

        void AddCaliContainer(Guid caliContainerId);
    }
}
