namespace QUARORIO.CP.CaliContainers
{
    using Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Implements the <see cref="CaliContainerCollectionProxy" />
    /// Implements the <see cref="QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCancelableCollection" />
    /// </summary>
    /// <seealso cref="CaliContainerCollectionProxy" />
    /// <seealso cref="QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCancelableCollection" />
    public class CaliContainerCancelableCollectionProxy : CaliContainerCollectionProxy, ICaliContainerCancelableCollection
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
        public CaliContainerCancelableCollectionProxy(QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool, ICaliContainerIDsContainer detail)
            : base(caliContainerPool, detail.CaliContainerIDs)
        {
            _detail = detail;
        }

        #region ICaliContainerCollection Members

        #region ICaliContainerCancelableCollection Members

        /// <summary>
        /// Adds the cali container range.
        /// </summary>
        /// <param name="containers">A list of <see cref="CaliContainer"/> which have to be added to collection.</param>
        public void AddCaliContainerRange(List<CaliContainer> containers)
        {
            // Changes stay in the in-memory list until Save is called. Discarding them only needs
            // Save not to be called.
            foreach (CaliContainer container in containers)
            {
                if (!_caliContainers.Contains(container.ID))
                {
                    _caliContainers.Add(container.ID);
                }
            }
        }

        /// <summary>
        /// Removes the specified <see cref="CaliContainer"/> from the collection.
        /// </summary>
        /// <param name="container">The <see cref="CaliContainer"/> which have to be removed.</param>
        public void RemoveCaliContainer(CaliContainer container)
        {
            // The stored IDs keep this container until Save.
            _caliContainers.Remove(container.ID);
        }

        /// <summary>
        /// Saves changes to the property to which the current collection is connected.
        /// </summary>
        public void Save()
        {
            // The stored set is cleared before the current list is added, so IDs removed since the
            // last save drop out too. After this, _detail holds exactly the in-memory list.
            _detail.ClearCaliContainers();
            _detail.AddCaliContainerRange(_caliContainers);
        }

        public void RemoveAllCaliContainers()
        {
            // Nothing is removed from _detail until Save.
            _caliContainers.Clear();
        }

        #endregion

        #endregion
    }
}
