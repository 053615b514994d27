/*
 * Keeps an in-memory copy of the calibration containers, keyed by id, and answers queries on them
 * and on their bindings. The constructor and UpdateCaliContainerPool read the full list from the
 * entity layer and swap in a freshly built dictionary. Set writes to the database first and
 * touches the cache only after that succeeds. Every query works on a snapshot taken under the
 * lock, so callers never enumerate the live dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The calibration containers (calibration sets) of the database, read through the entity
    /// layer and kept by id. Set writes through the database and keeps the written containers;
    /// UpdateCaliContainerPool reads them all again and raises Reloaded.
    /// </summary>
    public class CaliContainerPool : ICaliContainerPool
    {
        private readonly ICPDatabase _db;
        /// <summary>
        /// Guards only the reference and contents of _containers; the containers themselves are
        /// handed out and used without it.
        /// </summary>
        private readonly object _lock = new object();
        private Dictionary<Guid, CaliContainer> _containers = new Dictionary<Guid, CaliContainer>();

        public event EventHandler Reloaded;

        public CaliContainerPool(ICPDatabase db)
        {
            _db = db;
            Load();
        }

        private void Load()
        {
            var containers = new Dictionary<Guid, CaliContainer>();
            // The constructor calls this directly, so an exception from the entity layer escapes
            // from construction; only UpdateCaliContainerPool catches it.
            CaliContainer[] all = _db.Entities.CaliContainer.Get();
            if (all != null)
            {
                foreach (CaliContainer container in all)
                    containers[container.ID] = container;
            }

            // The new dictionary is built outside the lock and swapped in whole, so readers see
            // either the old set or the new one, never a half-filled one.
            lock (_lock)
            {
                _containers = containers;
            }
        }

        private List<CaliContainer> All
        {
            get
            {
                lock (_lock)
                {
                    // Copies the values so callers can filter and enumerate without holding the
                    // lock while Set or Load change the dictionary.
                    return _containers.Values.ToList();
                }
            }
        }

        private IEnumerable<CaliContainer.Binding> AllBindings
        {
            // A container whose Bindings is null counts as having no bindings instead of breaking
            // the query.
            get { return All.SelectMany(c => c.Bindings ?? new CaliContainer.Binding[0]); }
        }

        public bool CaliContainerDetailExist(Guid caliContainerDetailID)
        {
            return GetCaliContainerDetail(caliContainerDetailID) != null;
        }

        public bool CaliContainerExist(Guid caliContainerID)
        {
            lock (_lock)
            {
                return _containers.ContainsKey(caliContainerID);
            }
        }

        public IQuarorioResult Set(CaliContainer caliContainer)
        {
            return Set(new[] { caliContainer });
        }

        public IQuarorioResult Set(CaliContainer[] caliContainers)
        {
            // Nothing changes in memory when the database write fails, so the cache and the
            // database stay in step.
            if (!_db.DBGUI.SetPrinterCaliContainerObject(caliContainers))
                return QuarorioResultFactory.GetCustomError("The calibration sets could not be written to the database.");

            lock (_lock)
            {
                foreach (CaliContainer container in caliContainers)
                    _containers[container.ID] = container;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public CaliContainer Get(Guid id)
        {
            lock (_lock)
            {
                CaliContainer container;
                return _containers.TryGetValue(id, out container) ? container : null;
            }
        }

        public List<CaliContainer> Get()
        {
            return All;
        }

        public List<CaliContainer> GetDeactivatedCalisets()
        {
            return All.Where(c => c.ActivationStatus == ActivationStatus.Deactivated).ToList();
        }

        public List<Guid> GetDeactivatedCaliContainerIDs()
        {
            return GetDeactivatedCalisets().Select(c => c.ID).ToList();
        }

        public List<CaliContainer> GetActivatedCalisets()
        {
            return All.Where(c => c.ActivationStatus == ActivationStatus.Activated).ToList();
        }

        /// <summary>
        /// Another container (other id) of the same name.
        /// </summary>
        public bool HasDuplicate(CaliContainer caliContainer)
        {
            // Its own id is excluded, so a container can be saved under its own name without
            // counting as its own duplicate; "Set A" and "set a" clash, since case is ignored.
            return All.Any(c => c.ID != caliContainer.ID
                                && string.Equals(c.Name, caliContainer.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Printer type and paper type must always match, while a null hardware or settings acts as
        /// a wildcard: with hardware null, bindings for any hardware of that printer and paper type
        /// fit.
        /// </summary>
        private static bool Fits(CaliContainer.Binding binding, Guid printerType, Guid paperType, string hardware, string settings)
        {
            return binding.PrinterType == printerType && binding.PaperType == paperType
                   && (hardware == null || binding.Hardware == hardware)
                   && (settings == null || binding.Settings == settings);
        }

        public List<CaliContainer> GetCaliContainers(Guid printerType, Guid paperType, string hardware, string settings)
        {
            return GetCaliContainerBindings(printerType, paperType, hardware, settings)
                .Select(b => b.ParentCaliContainer).Where(c => c != null).Distinct().ToList();
        }

        public List<CaliContainer> Get(PrinterBase printer)
        {
            return GetCaliContainerBindings(printer).Select(b => b.ParentCaliContainer).Where(c => c != null).Distinct().ToList();
        }

        public CaliContainer.Binding[] GetCaliContainerBindings(Guid printerType, Guid paperType, string hardware, string settings)
        {
            return AllBindings.Where(b => Fits(b, printerType, paperType, hardware, settings)).ToArray();
        }

        public CaliContainer.Binding[] GetCaliContainerBindings(PrinterBase printer)
        {
            return AllBindings.Where(b => b.IsPrinterSupported(printer)).ToArray();
        }

        public CaliContainer.Binding[] GetCaliContainerBindings()
        {
            return AllBindings.ToArray();
        }

        /// <summary>
        /// The default binding of the given container unless that container is deactivated;
        /// otherwise the default binding of the first activated container that has one.
        /// </summary>
        public CaliContainer.Binding GetDefaultCaliContainerBindingNotDeactivated(CaliContainer defaultCaliContainer, Guid printerTypeID, Guid paperTypeID)
        {
            // A deactivated default container is skipped entirely, even when it has a binding for
            // these types.
            if (defaultCaliContainer != null && defaultCaliContainer.ActivationStatus != ActivationStatus.Deactivated)
            {
                CaliContainer.Binding binding = defaultCaliContainer.GetDefaultBindingNG(printerTypeID, paperTypeID);
                if (binding != null)
                    return binding;
            }

            // The fallback takes the first activated container in the order of All, which follows
            // the dictionary and not names or ids, so when several qualify this code does not fix
            // which one wins.
            return GetActivatedCalisets().Select(c => c.GetDefaultBindingNG(printerTypeID, paperTypeID)).FirstOrDefault(b => b != null);
        }

        public CaliContainer.Binding GetCaliContainerBinding(Guid caliContainerBindingID)
        {
            return AllBindings.FirstOrDefault(b => b.ID == caliContainerBindingID);
        }

        public CaliContainer.Binding[] GetCaliContainerMasterBindings(Guid printerType, Guid paperType)
        {
            return AllBindings.Where(b => b.IsMaster && b.PrinterType == printerType && b.PaperType == paperType).ToArray();
        }

        /// <summary>
        /// The container that holds the detail.
        /// </summary>
        public CaliContainer GetCaliContainerDetail(Guid caliContainerDetailID)
        {
            // Searches the detail lists of all containers and returns the owning container, not
            // the detail; null when no container lists the id.
            return All.FirstOrDefault(c => c.DetailList != null && c.DetailList.ContainsKey(caliContainerDetailID));
        }

        public IQuarorioResult UpdateCaliContainerPool()
        {
            try
            {
                // A failing read leaves the old dictionary in place, because Load swaps only after
                // reading completes.
                Load();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            // Reloaded is raised only after a successful load and outside the try, so an exception
            // from a handler reaches the caller instead of turning into an error result.
            Reloaded?.Invoke(this, EventArgs.Empty);
            return QuarorioResultFactory.GetSuccess();
        }

        public IList<string> InUsePaperType(Guid paperTypeID)
        {
            // Returns the names of the containers; the overload below returns the containers
            // themselves.
            return All.Where(c => c.ContainsPaperType(paperTypeID)).Select(c => c.Name).ToList();
        }

        public List<CaliContainer> InUsePaperTypes(PaperTypeClass paperTypeID)
        {
            return All.Where(c => c.ContainsPaperType(paperTypeID.ID)).ToList();
        }

        /// <summary>
        /// True when one calibration set serves both printers (printer type and paper type).
        /// </summary>
        public bool IsPrinterHaveCumulatedCaliSet(PrinterBase printerOne, PrinterBase printerTwo)
        {
            // Both printer and paper pairs must be found in the same container; one container for
            // each printer is not enough.
            return All.Any(c => c.ContainsPrinterPaperType(printerOne.PrinterTypeID, printerOne.Media.PaperType)
                                && c.ContainsPrinterPaperType(printerTwo.PrinterTypeID, printerTwo.Media.PaperType));
        }

        public bool IsQuarorio(Guid id)
        {
            CaliContainer container = Get(id);
            return container != null && container.IsQUARORIOCaliContainer;
        }
    }
}
