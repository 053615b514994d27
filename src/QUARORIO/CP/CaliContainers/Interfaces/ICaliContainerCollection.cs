/*
 * Declares lookups over a set of CaliContainer objects: the containers themselves, their bindings,
 * the printer and paper type IDs they cover, and yes/no membership tests. Several lookups come in
 * two forms, one over the whole set and one that also takes a custom CaliContainer. Editing is
 * declared in ICaliContainerEditableCollection, which extends this interface.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.CaliContainers.Interfaces
{
    /// <summary>
    /// A read-only Cali Container list
    /// </summary>
    /// <remarks>
    /// If this interface is used, we assure that no changes can be made to the container list inside the consumer! 
    /// </remarks>
    public interface ICaliContainerCollection
    {
        List<CaliContainer> GetCaliContainers();

        List<CaliContainer> GetNotDeactivatedCaliContainers();

        bool ContainsCaliContainer(CaliContainer container);

        bool ContainsPaperType(Guid paperType);

        /// <summary>
        /// Takes a CaliContainer in addition to the paper type ID. The signature alone does not say
        /// whether that container is searched instead of the set or along with it.
        /// </summary>
        bool ContainsPaperType(Guid paperTypeID, CaliContainer customCaliContainer);

        bool ContainsPrinterType(Guid printerType);

        List<Guid> GetSupportedPrinterTypes();

        List<Guid> GetSupportedPrinterTypes(CaliContainer customCaliContainer);

        List<Guid> GetSupportedPaperTypes();

        List<Guid> GetSupportedPaperTypes(CaliContainer customCaliContainer);

        List<CaliContainer.Binding> GetBindings();

        List<CaliContainer.Binding> GetBindingsForPrinterType(Guid printerType);

        List<CaliContainer.Binding> GetBindingsForPaperType(Guid paperType);

        /// <summary>
        /// Parameters run paper type first, then printer type, which is the reverse of
        /// GetMasterBindings. Both are Guid, so a swapped call still compiles.
        /// </summary>
        List<CaliContainer.Binding> GetBindingsForPrinterPaperType(Guid paperType, Guid printerType);

        CaliContainer.Binding GetBinding(Guid bindingID);

        List<CaliContainer.Binding> GetMasterBindings(Guid printerType, Guid paperType);

        List<System.Guid> GetPaperTypesForPrinterType(Guid printerType);

        bool ContainsBinding(Guid bindingID);

        /// <summary>
        /// Returns an IEnumerable rather than a List, so callers that need a count or a second pass
        /// should materialise it first.
        /// </summary>
        IEnumerable<PrinterPaperTypeHash> GetUniquePrinterPaperTypes();

        int GetCaliContainersCount();
    }
}
