using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// This has the same sender/args shape as EventHandler&lt;PrinterPaperChangedEventArgs&gt;, but
    /// the two are distinct delegate types. A delegate of one type cannot be assigned to the other
    /// without wrapping it.
    /// </summary>
    public delegate void PrinterTypePaperChangedEventHandler(Object sender, PrinterPaperChangedEventArgs e);
    
    /// <summary>
    /// Contract for the printer type pool. It builds settings objects and printers from a type
    /// given by name or by ID, and answers license, capability and discovery queries. Most factory
    /// methods come in name and ID overloads, and both overloads of a pair should be kept in step.
    /// </summary>
    public interface IPrinterTypePool
    {
        /// <summary>
        /// Gets a value determining whether the there are unused licenses left.
        /// </summary>
        bool HasAvailablePrinterLicenses { get; }

        void Refresh();

        /// <summary>
        /// Keyed by the printer type ID, like GetTypeSettingsForPrinter. Nothing in this contract
        /// says the two return the same instance.
        /// </summary>
        PrinterTypeSettings GetNewPrinterTypeSettings(Guid printerType);

        /// <summary>
        /// Creates the printer workflow settings from type.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        PrinterWorkflowSettings CreatePrinterWorkflowSettingsFromType(String typeName);

        /// <summary>
        /// Creates the printer workflow settings from type.
        /// </summary>
        /// <param name="typeID">ID of the type.</param>
        PrinterWorkflowSettings CreatePrinterWorkflowSettingsFromType(Guid typeID);

        /// <summary>
        /// Creates the printer job settings from type.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        PrinterJobSettings CreatePrinterJobSettingsFromType(String typeName);

        /// <summary>
        /// Creates the printer job settings from type.
        /// </summary>
        /// <param name="typeID">ID of the type.</param>
        PrinterJobSettings CreatePrinterJobSettingsFromType(Guid typeID);

        ///<summary>Creates the printer calibration Binding from type.</summary>
        PrinterCalisetBinding CreatePrinterCalisetBindingFromType(string typeName);

        ///<summary>Creates the printer calibration Binding from type.</summary>
        PrinterCalisetBinding CreatePrinterCalisetBindingFromType(Guid typeID);

        ///<summary>Creates the printer media config from type.</summary>
        PrinterMediaConfig CreatePrinterMediaConfigFromType(Guid typeID);
        /// <summary>
        /// Create printer from printer type.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        PrinterBase CreatePrinterFromType(String typeName, bool checkLicenses, Guid printerID, IPrinterPool printerPool);

        /// <summary>
        /// Answered per printer type ID, so no printer instance has to exist.
        /// </summary>
        PrinterBase.PrinterModelCapabilities GetPrinterModelCapabilities(Guid printerTypeID);

        /// <summary>
        /// SortedList keys are unique and kept in the order of the list's comparer. Each string
        /// maps to exactly one Guid, and filling the list with a duplicate key throws
        /// ArgumentException.
        /// </summary>
        SortedList<string, Guid> GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// The values are System.Type objects for the printer classes, not instances. Creating a
        /// printer goes through CreatePrinterFromType.
        /// </summary>
        SortedList<string, Type> GetFilteredPrinterTypes(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// The default of false is compiled into each caller. Changing it here affects only callers
        /// that are recompiled.
        /// </summary>
        SortedList<string, Guid> GetFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter,bool filterOutOfSupport = false);

        /// <summary>
        /// Same key rules as GetActivatedFilteredPrinterTypeIds; the filter argument applies in the
        /// same way.
        /// </summary>
        SortedList<string, Guid> GetDeactivatedFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter);

        /// <summary>
        /// Gets the printer type if license available.
        /// </summary>
        /// <returns>Type or null</returns>
        Type GetPrinterTypeIfLicenseAvailable(String typeName);

        /// <summary>
        /// Gets the type of the printer class.
        /// </summary>
        /// <param name="printerTypeID">ID of the printer type.</param>
        /// <returns>A printer type (e.g. Panther) identified by its ID.</returns>
        Type GetPrinterClassType(Guid printerTypeID);

        /// <summary>
        /// Gets the type name of the printer class.
        /// </summary>
        /// <param name="printerTypeID">ID of the printer type.</param>
        /// <returns>A printer type name (e.g. Panther) identified by its ID.</returns>
        String GetPrinterTypeName(Guid printerTypeID);

        /// <summary>
        /// Gets the type settings of the printer type.
        /// </summary>
        /// <param name="printerTypeID">ID of the printer type.</param>
        PrinterTypeSettings GetTypeSettingsForPrinter(Guid printerTypeID);


        /// <summary>
        /// Covers every type, unlike GetTypeSettingsForPrinter, which takes one type ID.
        /// </summary>
        List<PrinterTypeSettings> GetTypeSettings();

        /// <summary>
        /// Updates the printer type
        /// </summary>
        /// <param name="printerTypeSettingsForUpdate">printer type list to update</param>
        bool UpdateTypeSettingsForPrinter(List<Guid> printerTypeSettingsForUpdate);

        /// <summary>
        /// Gets an array with the printer types filtered by paper.
        /// </summary>
        GUIControlingElement[] GetPrinterTypesFilteredByPaper(Guid paperType);

        /// <summary>
        /// Frees the printers types.
        /// </summary>
        void FreePrinterTypes();

        /// <summary>
        /// Determines whether [some white ink printer license with white chain license available].
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [some white ink printer license with white chain license available]; otherwise, <c>false</c>.
        /// </returns>
        bool SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable();

        /// <summary>
        /// Determines whether the white product part is supported for the specified printer type.
        /// </summary>
        /// <param name="printerTypeID">ID of the printer type.</param>
        /// <returns>True is the white product part is supported for the specified printer type, otherwise false.</returns>
        bool IsWhiteProductPartSupportedForPrinterType(Guid printerTypeID);

        /// <summary>
        /// Layer-ink counterpart of SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable: one
        /// pool-wide license check.
        /// </summary>
        bool SomeLayerInkPrinterLicenseWithLayerChainLicenseAvailable();
        /// <summary>
        /// Layer-ink counterpart of IsWhiteProductPartSupportedForPrinterType: a check for one
        /// printer type.
        /// </summary>
        bool IsLayerProductPartSupportedForPrinterType(Guid printerTypeID);
        /// <summary>
        /// Forced init of dynamic paper print modes as we work with printer class objects and not with instances
        /// </summary>
        /// <param name="printerTypeName">The name of printer's type</param>
        void ForcedInitDynamicPaperPrintModes(string printerTypeName);

        /// <summary>
        /// Instructs all printer types to start the printer discovery, returns directly and sets the printer list afterwards
        /// </summary>
        /// <returns>Success state, means if the process is startable for this printer type or not</returns>
        bool StartPrinterSearch();

        /// <summary>
        /// Gets the list of printers found by the printer discovery
        /// </summary>
        /// <param name="oPrinterList">The found printers</param>
        bool GetPrinterSearchList(out ArrayList oPrinterList);

        /// <summary>
        /// StartPrinterSearch returns before the search finishes, so results come later. Read them
        /// with GetPrinterSearchList once this event fires, not directly after the start call.
        /// </summary>
        event PrinterSearchListChangedEventHandler PrinterSearchListChanged;

        /// <summary>
        /// Instructs printer type to start the printer discovery, returns directly and sets the printer list afterwards
        /// </summary>
        /// <param name="iPrinterTypeID">printer type guid to retrieve the printer type from the pool</param>
        /// <returns>Success state, means if the process is startable for this printer type or not</returns>
        bool StartPrinterSearch(Guid iPrinterTypeID);

        List<string> GetNativePapers(ICPSystem cpSystem);
    }
}
