using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// Read-only view that stores only container IDs and resolves each one through the pool on
    /// every call, so results follow the pool's current state. IDs the pool no longer resolves are
    /// skipped rather than reported.
    /// </summary>
    public class CaliContainerCollectionProxy : QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection
    {
        #region Members

        private readonly ICaliContainerPool _caliContainerPool;
        /// <summary>
        /// The order of these IDs sets the order of every returned list and decides which binding
        /// the first-match lookups return. Duplicate IDs are kept, so a repeated container
        /// contributes its containers and bindings twice.
        /// </summary>
        protected List<Guid> _caliContainers;

        #endregion Members       

        /// <summary>
        /// Initializes a new instance of <see cref="CaliContainerCollectionProxy" /> class.
        /// </summary>
        /// <param name="caliContainerPool">The pool the cali containers are taken from.</param>
        /// <param name="caliContainers">An enumerable list of cali containerIds.</param>
        public CaliContainerCollectionProxy(ICaliContainerPool caliContainerPool, IEnumerable<Guid> caliContainers)
        {
            _caliContainerPool = caliContainerPool;
            // Copied so later changes to the caller's sequence do not affect this collection; a
            // null sequence throws ArgumentNullException here.
            _caliContainers = new List<Guid>(caliContainers);
        }

        #region ICaliContainerCollection

        /// <summary>
        /// Returns list of cali container.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.List<QUARORIO.CP.CaliContainers.CaliContainer> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetCaliContainers()
        {
            List<CaliContainer> caliContainers = new List<CaliContainer>();
            foreach (Guid caliContainerId in _caliContainers)
            {
                // Get can return null for an ID that is no longer in the pool; such entries are
                // left out instead of failing the call.
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer != null)
                {
                    caliContainers.Add(caliContainer);
                }
            }

            return caliContainers;
        }

        /// <summary>
        /// Returns list of not deactivated cali containers.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.List<QUARORIO.CP.CaliContainers.CaliContainer> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetNotDeactivatedCaliContainers()
        {
            List<CaliContainer> caliContainers = new List<CaliContainer>();
            foreach (Guid caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                // Missing containers are skipped as in GetCaliContainers; only the Deactivated
                // status is excluded.
                if (caliContainer != null
                    && caliContainer.ActivationStatus != CPTypes.ActivationStatus.Deactivated)
                {
                    caliContainers.Add(caliContainer);
                }
            }

            return caliContainers;

        }

        /// <summary>
        /// Checks if the container is contained in this collection.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.ContainsCaliContainer(QUARORIO.CP.CaliContainers.CaliContainer container)
        {
            // Checks the ID only, not whether the pool still resolves it. A null container throws
            // NullReferenceException.
            return _caliContainers.Contains(container.ID);
        }

        /// <summary>
        /// Returns whether one of the containers contains a binding with the given paper type.
        /// </summary>
        /// <param name="paperType"></param>
        /// <returns></returns>
        bool QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.ContainsPaperType(Guid paperType)
        {
            // Stops at the first matching binding found in container order.
            return FindBinding(x => x.PaperType == paperType) != null;
        }

        /// <summary>
        /// Returns whether one of the containers or the additional containers contains a binding with the given paper type.
        /// </summary>
        /// <param name="paperType"></param>
        /// <returns></returns>
        bool QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.ContainsPaperType(Guid paperType, CaliContainer customCaliContainer)
        {
            //First check if it's contained in given custom container
            if (customCaliContainer != null && customCaliContainer.ContainsPaperType(paperType))
            {
                return true;
            }

            // Falls back to the collection-wide search. Checking the custom container first only
            // skips the pool lookups when it already matches.
            return ((QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection)this).ContainsPaperType(paperType);
        }

        /// <summary>
        /// Returns whether one of the containers contains a binding with the given printer type.
        /// </summary>
        /// <param name="printerType"></param>
        /// <returns></returns>
        bool QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.ContainsPrinterType(Guid printerType)
        {
            return FindBinding(x => x.PrinterType == printerType) != null;
        }

        /// <summary>
        /// Returns a list of supported printer ids.
        /// </summary>
        /// <returns></returns>
        List<Guid> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetSupportedPrinterTypes()
        {
            List<Guid> supportedPrinterIds = new List<Guid>();
            // Keeps first-appearance order while dropping repeats. For example, containers with
            // printers P1, P2 and P2, P3 give P1, P2, P3.
            ForEachBinding(x =>
            {
                if (!supportedPrinterIds.Contains(x.PrinterType))
                    supportedPrinterIds.Add(x.PrinterType);
            });

            return supportedPrinterIds;
        }

        /// <summary>
        /// Returns a list of supported printer ids.
        /// </summary>
        /// <returns></returns>
        List<Guid> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetSupportedPrinterTypes(CaliContainer customCaliContainer)
        {
            // Starts from the collection's own list, so printer types found only in the custom
            // container are appended at the end.
            List<Guid> supportedPrinterIds = ((QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection)this).GetSupportedPrinterTypes();

            if (customCaliContainer != null)
            {
                // A null Bindings array on the custom container throws here.
                foreach (CaliContainer.Binding binding in customCaliContainer.Bindings)
                {
                    if (!supportedPrinterIds.Contains(binding.PrinterType))
                        supportedPrinterIds.Add(binding.PrinterType);
                }
            }

            return supportedPrinterIds;
        }

        /// <summary>
        /// Returns a list of supported paper ids.
        /// </summary>
        /// <returns></returns>
        List<Guid> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetSupportedPaperTypes()
        {
            List<Guid> supportedPaperIds = new List<Guid>();
            ForEachBinding(x =>
            {
                if (!supportedPaperIds.Contains(x.PaperType))
                    supportedPaperIds.Add(x.PaperType);
            });

            return supportedPaperIds;
        }

        /// <summary>
        /// Returns a list of supported paper ids.
        /// </summary>
        /// <returns></returns>
        List<Guid> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetSupportedPaperTypes(CaliContainer customCaliContainer)
        {
            // Same merge as the printer variant: paper types found only in the custom container
            // come last.
            List<Guid> supportedPaperIds = ((QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection)this).GetSupportedPaperTypes();

            if (customCaliContainer != null)
            {
                foreach (CaliContainer.Binding binding in customCaliContainer.Bindings)
                {
                    if (!supportedPaperIds.Contains(binding.PaperType))
                        supportedPaperIds.Add(binding.PaperType);
                }
            }

            return supportedPaperIds;
        }

        /// <summary>
        /// Returns all bindings in all containers.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetBindings()
        {
            List<CaliContainer.Binding> bindings = new List<CaliContainer.Binding>();
            if (_caliContainers == null)
                return bindings;

            foreach (Guid caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer != null)
                {
                    // Bindings are concatenated in container order. Unlike the GetSupported
                    // methods, no duplicates are removed.
                    bindings.AddRange(caliContainer.Bindings);
                }
            }
            return bindings;
        }

        /// <summary>
        /// Returns list of bindings for a given printer type.
        /// </summary>
        /// <param name="printerType"></param>
        /// <returns></returns>
        List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetBindingsForPrinterType(Guid printerType)
        {
            List<CaliContainer.Binding> bindings = new List<CaliContainer.Binding>();
            ForEachBinding(x =>
            {
                if (x.PrinterType == printerType)
                    bindings.Add(x);
            });

            return bindings;
        }

        /// <summary>
        /// Returns list of bindings for a given paper type.
        /// </summary>
        /// <param name="paperType"></param>
        /// <returns></returns>
        List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetBindingsForPaperType(Guid paperType)
        {
            List<CaliContainer.Binding> bindings = new List<CaliContainer.Binding>();
            ForEachBinding(x =>
            {
                if (x.PaperType == paperType)
                    bindings.Add(x);
            });

            return bindings;
        }

        /// <summary>
        /// Returns list of bindings for a given paper type and printer type.
        /// </summary>
        /// <param name="paperType"></param>
        /// <param name="printerType"></param>
        /// <returns></returns>
        List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetBindingsForPrinterPaperType(Guid paperType, Guid printerType)
        {
            List<CaliContainer.Binding> bindings = new List<CaliContainer.Binding>();
            ForEachBinding(x =>
            {
                if (x.PaperType == paperType && x.PrinterType == printerType)
                    bindings.Add(x);
            });

            return bindings;
        }

        /// <summary>
        /// Returns the binding with the specific binding id.
        /// </summary>
        /// <param name="bindingID"></param>
        /// <returns></returns>
        QUARORIO.CP.CaliContainers.CaliContainer.Binding QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetBinding(Guid bindingID)
        {
            // Returns the first binding with this ID in container order, or null if none matches.
            return FindBinding(x => x.ID == bindingID);
        }

        /// <summary>
        /// Returns all bindings with the same PrinterType/PaperType in all containers.
        /// </summary>
        /// <remarks>
        /// Returns the master bindings. If there's no master binding for a specific 
        /// combination, the first found is returned.
        /// </remarks>
        /// <returns></returns>
        System.Collections.Generic.List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetMasterBindings(Guid printerType, Guid paperType)
        {
            List<QUARORIO.CP.CaliContainers.CaliContainer.Binding> matchingBindings = new List<QUARORIO.CP.CaliContainers.CaliContainer.Binding>();

            foreach (Guid caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer == null)
                    continue;

                // Each container contributes at most one binding, so the result can hold several
                // bindings for the same printer and paper pair.
                CaliContainer.Binding masterBinding = caliContainer.GetMasterBinding(printerType, paperType);

                if (masterBinding != null)
                {
                    matchingBindings.Add(masterBinding);
                }
            }
            return matchingBindings;
        }

        /// <summary>
        /// Returns list of paper types that can be printed on by the given printer type
        /// </summary>
        /// <param name="printerType"></param>
        /// <returns></returns>
        List<Guid> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetPaperTypesForPrinterType(Guid printerType)
        {
            List<Guid> result = new List<Guid>();
            ForEachBinding(x =>
            {
                if (x.PrinterType == printerType && !result.Contains(x.PaperType))
                {
                    result.Add(x.PaperType);
                }
            });

            return result;

        }

        /// <summary>
        /// Checks if the collection contains the binding with the given id.
        /// </summary>
        /// <param name="bindingID"></param>
        /// <returns></returns>
        bool QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.ContainsBinding(Guid bindingID)
        {
            return FindBinding(x => x.ID.Equals(bindingID)) != null;
        }

        /// <summary>
        /// Get's an System.Collections.IEnumerable of <see cref="PrinterPaperTypeHash"/>.
        /// </summary>
        /// <returns></returns>
        IEnumerable<PrinterPaperTypeHash> QUARORIO.CP.CaliContainers.Interfaces.ICaliContainerCollection.GetUniquePrinterPaperTypes()
        {
            List<PrinterPaperTypeHash> uniqueTypes = new List<PrinterPaperTypeHash>();

            foreach (var caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer != null)
                {
                    // One shared list is passed to every container, and each container adds its
                    // entries to it.
                    caliContainer.GetSupportedPrinterPaperTypes(uniqueTypes);
                }

            }

            return uniqueTypes;
        }

        #endregion ICaliContainerCollection

        #region Methods

        /// <summary>
        /// Returns the number of containers in this collection.
        /// </summary>
        /// <returns></returns>
        public int GetCaliContainersCount()
        {
            // Counts stored IDs, including ones the pool no longer resolves, so this can exceed
            // the number GetCaliContainers returns.
            return _caliContainers.Count;
        }

        /// <summary>
        /// Searches containers in ID order and bindings in array order, and returns the first match
        /// or null. A container whose Bindings is null makes Array.Find throw.
        /// </summary>
        private CaliContainer.Binding FindBinding(Predicate<CaliContainer.Binding> match)
        {
            foreach (var caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer != null)
                {
                    var binding = System.Array.Find(caliContainer.Bindings, match);
                    if (binding != null)
                        return binding;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies the action to every binding of every resolvable container in ID order. The
        /// callers rely on this order for their first-appearance deduplication.
        /// </summary>
        private void ForEachBinding(Action<CaliContainer.Binding> action)
        {
            foreach (var caliContainerId in _caliContainers)
            {
                CaliContainer caliContainer = _caliContainerPool.Get(caliContainerId);
                if (caliContainer != null)
                {
                    System.Array.ForEach(caliContainer.Bindings, action);
                }
            }
        }

        #endregion
    }
}
