using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.CaliContainers.Interfaces
{
    /// <summary>
    /// A writable Cali Container list
    /// </summary>
    public interface ICaliContainerEditableCollection : ICaliContainerCollection
    {
        void AddCaliContainerRange(List<CaliContainer> containers);

        void RemoveCaliContainer(CaliContainer container);

        void RemoveAllCaliContainers();
    }

    /// <summary>
    /// A writable Cali Container list that can be cancelled
    /// </summary>
    public interface ICaliContainerCancelableCollection : ICaliContainerEditableCollection
    {
        /// <summary>
        /// Save is the only member this adds over the editable collection.
        /// </summary>
        void Save();
    }

    #region Coupled Calicontainers

    /// <summary>
    /// An object that manages a list of CaliContainer IDs
    /// </summary>
    public interface ICaliContainerIDsContainer
    {
        IEnumerable<Guid> CaliContainerIDs
        { get; }
        bool ContainsCaliContainer(Guid caliContainerId);
        void AddCaliContainer(Guid caliContainerId);
        /// <summary>
        /// The range overload takes any IEnumerable of IDs, unlike the List taken by the editable
        /// collection.
        /// </summary>
        void AddCaliContainerRange(IEnumerable<Guid> caliContainerIds);
        void RemoveCaliContainer(Guid caliContainerId);
        void ClearCaliContainers();

        int GetCaliContainersCount();
    }

    #endregion
}
