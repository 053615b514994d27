namespace QUARORIO.CP.CaliContainers
{
    using Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implements the <see cref="CaliContainerCollectionProxy" />
    /// Implements the <see cref="QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerEditableCollection" />
    /// </summary>
    /// <seealso cref="CaliContainerCollectionProxy" />
    /// <seealso cref="QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerEditableCollection" />
    public class CaliContainerEditableCollectionProxy : CaliContainerCollectionProxy, ICaliContainerEditableCollection
    {
        #region Variables

        /// <summary>
        /// The IDs of the <see cref="CaliContainer"/> from the collection.
        /// </summary>
        private readonly ICaliContainerIDsContainer _detail;

        #endregion

        /// <summary>
        /// Starts with the IDs the detail holds; the detail is kept to store the changes.
        /// </summary>
        public CaliContainerEditableCollectionProxy(QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool, ICaliContainerIDsContainer detail)
            : base(caliContainerPool, detail.CaliContainerIDs)
        {
            _detail = detail;
        }

        #region ICaliContainerCollection Members

        #region ICaliContainerEditableCollection Members

        /// <summary>
        /// Adds the cali container range.
        /// </summary>
        /// <param name="containers">A list of <see cref="CaliContainer"/> which have to be added to collection.</param>
        public void AddCaliContainerRange(List<CaliContainer> containers)
        {
            // Only IDs not already held are added, so the in-memory list keeps no duplicates.
            foreach (CaliContainer container in containers)
            {
                if (!_caliContainers.Contains(container.ID))
                {
                    _caliContainers.Add(container.ID);
                }
            }

            // Every change is written straight through to _detail. The whole input list is passed
            // on, including IDs that were already present.
            _detail.AddCaliContainerRange(
                containers.ConvertAll<Guid>(x => x.ID));
        }

        /// <summary>
        /// Removes the specified <see cref="CaliContainer"/> from the collection.
        /// </summary>
        /// <param name="container">The <see cref="CaliContainer"/> which have to be removed.</param>
        public void RemoveCaliContainer(CaliContainer container)
        {
            // The ID is removed from both the in-memory list and _detail, keeping the two in step.
            _caliContainers.Remove(container.ID);
            _detail.RemoveCaliContainer(container.ID);
        }

        public void RemoveAllCaliContainers()
        {
            // Clears both lists together, so neither keeps IDs the other has lost.
            _caliContainers.Clear();
            _detail.ClearCaliContainers();
        }

        #endregion

        #endregion
    }
}
