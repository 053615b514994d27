/*
 * Declares a calibration container cache. It offers existence checks, single and batch Set,
 * lookups of containers and their Binding entries by id, by printer, or by printer type, paper
 * type, hardware and settings strings, activation filters, paper-type usage queries, and a
 * Reloaded event for subscribers.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Cache of calibration containers. Writes through Set and UpdateCaliContainerPool report their
    /// outcome as an IQuarorioResult, while the lookups return containers, bindings or bools
    /// directly.
    /// </summary>
    public interface ICaliContainerPool
    {
        /// <summary>
        /// Keyed by the detail id, which is separate from the container id that CaliContainerExist
        /// checks.
        /// </summary>
        bool CaliContainerDetailExist(Guid caliContainerDetailID);

        bool CaliContainerExist(Guid caliContainerID);

        IQuarorioResult Set(CP.CaliContainers.CaliContainer caliContainer);

        /// <summary>
        /// Batch overload: one IQuarorioResult covers the whole array, so callers get a single
        /// outcome rather than one per container.
        /// </summary>
        IQuarorioResult Set(CP.CaliContainers.CaliContainer[] caliContainers);

        CP.CaliContainers.CaliContainer Get(Guid id);

        List<CP.CaliContainers.CaliContainer> Get();

        List<CP.CaliContainers.CaliContainer> GetDeactivatedCalisets();

        List<Guid> GetDeactivatedCaliContainerIDs();

        List<CP.CaliContainers.CaliContainer> GetActivatedCalisets();

        bool HasDuplicate(CP.CaliContainers.CaliContainer caliContainer);

        /// <summary>
        /// GetCaliContainerBindings takes the same four filter arguments but returns Binding
        /// entries instead of containers.
        /// </summary>
        List<CP.CaliContainers.CaliContainer> GetCaliContainers(Guid printerType, Guid paperType, string hardware, string settings);

        List<CP.CaliContainers.CaliContainer> Get(PrinterBase printer);

        CP.CaliContainers.CaliContainer.Binding[] GetCaliContainerBindings(Guid printerType, Guid paperType, string hardware, string settings);

        CP.CaliContainers.CaliContainer.Binding[] GetCaliContainerBindings(PrinterBase printer);

        CP.CaliContainers.CaliContainer.Binding[] GetCaliContainerBindings();

        CP.CaliContainers.CaliContainer.Binding GetDefaultCaliContainerBindingNotDeactivated(
            CP.CaliContainers.CaliContainer defaultCaliContainer,
            Guid printerTypeID,
            Guid paperTypeID);

        CP.CaliContainers.CaliContainer.Binding GetCaliContainerBinding(Guid caliContainerBindingID);

        CP.CaliContainers.CaliContainer.Binding[] GetCaliContainerMasterBindings(Guid printerType, Guid paperType);

        CP.CaliContainers.CaliContainer GetCaliContainerDetail(Guid caliContainerDetailID);

        IQuarorioResult UpdateCaliContainerPool();

        /// <summary>
        /// One of two paper-type usage queries. This one takes a Guid and returns strings.
        /// InUsePaperTypes takes a PaperTypeClass argument, although its parameter is named
        /// paperTypeID, and returns containers.
        /// </summary>
        IList<string> InUsePaperType(Guid paperTypeID);

        List<CP.CaliContainers.CaliContainer> InUsePaperTypes(CPTypes.PaperSettings.PaperTypeClass paperTypeID);

        bool IsPrinterHaveCumulatedCaliSet(PrinterBase printerOne, PrinterBase printerTwo);

        /// <summary>
        /// Uses the plain EventHandler signature, so subscribers receive only sender and EventArgs,
        /// not the reloaded data.
        /// </summary>
        event EventHandler Reloaded;

        bool IsQuarorio(Guid id);
    }
}
