using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Patterns;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Paper types, sizes and their printer assignments. Writes report back in different ways:
    /// AddPaper, RemovePaper and the update methods return a bool, while the size updates return a
    /// string that is null on success. Change notifications come through PaperPoolChanged.
    /// </summary>
    public interface IPaperPool
    {
        #region - Paper Type
        /// <summary>
        /// Gets array of activated paper types
        /// </summary>
        /// <returns>array of activated external paper types</returns>
        GUIControlingElement[] GetAllActivatedPaperTypes();
        
        /// <summary>
        /// Gets array of ids of the deactivated paper types
        /// </summary>
        /// <returns>array of deactivated paper types ids</returns>
        List<Guid> GetAllDeactivatedPaperIDs();
        
        /// <summary>
        /// Gets array of ids of the activated paper types
        /// </summary>
        /// <returns>array of activated paper types ids</returns>
        List<Guid> GetAllActivatedPaperIDs();

        /// <summary>
        ///  Gets array of Activated paper types
        /// </summary>
        /// <returns>array of Activated paper types</returns>
        PaperTypeClass[] GetActivatedPaperTypesArray();

        /// <summary>
        /// Gets array of all paper types
        /// </summary>
        /// <returns>array of all paper types</returns>
        PaperTypeClass[] GetPaperTypesArray();

        /// <summary>
        /// Gets paper type by id
        /// </summary>
        /// <param name="id">Database id of paper type</param>
        /// <returns>paper type</returns>
        PaperTypeClass GetPaperType(Guid id);

        /// <summary>
        /// Gets paper type by name
        /// </summary>
        /// <param name="name">Name of paper type</param>
        /// <returns>paper type</returns>
        PaperTypeClass GetPaperType(string name);

        /// <summary>
        /// Gets array of activated paper types filtered by printer type id
        /// </summary>
        /// <param name="printerTypeID">Databse id of printer type</param>
        /// <returns>array of activated paper types</returns>
        GUIControlingElement[] GetActivatedPaperTypesFilteredByPrinterType(Guid printerTypeID);

        /// <summary>
        /// Gets array of activated paper types filtered by printer type id
        /// </summary>
        /// <param name="printerTypeID">Databse id of printer type</param>
        /// <returns>array of activated paper types</returns>
        PaperTypeClass[] GetActivatedPaperTypesArrayFilteredByPrinterType(Guid printerTypeID);

        /// <summary>
        /// Gets array of all paper types filtered by printer type id
        /// </summary>
        /// <param name="printerTypeID">Databse id of printer type</param>
        /// <returns>array of all paper types</returns>
        PaperTypeClass[] GetAllPaperTypesArrayFilteredByPrinterType(Guid printerTypeID);

        /// <summary>
        /// Gets array of paper sizes filtered by printer type and paper type
        /// </summary>
        /// <param name="printerTypeID">Databse id of printer type</param>
        /// <param name="paperTypeID">Databse id of paper type</param>
        PaperSizeSettings[] GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(Guid printerTypeID, Guid paperTypeID);

        /// <summary>
        /// Gets array of paper sizes filtered by paper type
        /// </summary>
        /// <param name="paperType">Databse id of paper type</param>
        PaperSizeSettings[] GetPaperSizesArrayFilteredByPaperType(Guid paperType);

        /// <summary>
        /// Gets PaperSize according to supplied id
        /// </summary>
        /// <param name="paperSizeId">Guid for the PaperSize to get</param>        
        PaperSizeSettings GetDbPaperSizeById(Guid paperSizeId);

        /// <summary>
        /// Gets all PaperSizeSettings objects.
        /// </summary>
        /// <returns>An array of PaperSizeSettings objects</returns>
        PaperSizeSettings[] GetAllPaperSizeSettings();

        /// <summary>
        /// Updates the specified Papers.
        /// <para>If <paramref name="papers"/> is null, the default pool will be updated.</para>
        /// </summary>
        /// <param name="papers">Papers to update.</param>
        bool UpdatePaperPool(Guid[] papers=null);

        /// <summary>
        /// Refreshes only the printer assignments, as opposed to UpdatePaperPool, which updates
        /// papers.
        /// </summary>
        bool UpdatePrinterAssignmentsInPaperPool();

        /// <summary>
        /// Paper by its own id. The overload below resolves it from printer type, paper type and
        /// paper size ids.
        /// </summary>
        Paper GetPaper(Guid paperID);

        Paper GetPaper(Guid printerTypeID, Guid paperTypeID, Guid paperSizeID);

        string GetPaperTypeName(Guid paperTypeID);
        /// <summary>
        /// Aliases are a separate lookup from the name. CheckPaperNameAndAliases compares a name
        /// against them.
        /// </summary>
        List<string> GetPaperTypeNameAliases(Guid paperTypeID);

        string GetPaperSizeName(Guid paperSizeID);
        /// <summary>
        /// Roll check by paper size id. GetDefaultSizes takes the same roll distinction as a flag.
        /// </summary>
        bool IsPaperSizeRoll(Guid paperSizeID);        

        /// <summary>
        /// Checks if the name variable of PaperType equals any alias for PaperTypeID.
        /// </summary>
        /// <param name="name">Name of the PaperType</param>
        /// <returns>True if name equals to any alias.</returns>
        bool CheckPaperNameAndAliases(Guid paperTypeID, string name);
        /// <summary>
        /// Lookup by paper size id, the same key that GetDbPaperSizeById takes.
        /// </summary>
        PaperSizeSettings GetPaperSizeSettings(Guid paperSizeID);
        #endregion

        #region - Paper type changes helpers -
        /// <summary>
        /// Single-paper add and remove, both reporting success only as a bool.
        /// </summary>
        bool AddPaper(string name, Guid id, Guid creator);
        bool RemovePaper(Guid id);

        /// <summary>
        /// Bulk counterpart of AddPaper that takes whole PaperTypeClass objects instead of name and
        /// id.
        /// </summary>
        bool UpdatePapers(ICollection<PaperTypeClass> papersToAdd);

        /// <summary>
        /// Carries EntityChangedEventArgs, the same argument type as
        /// IPrinterPaperPool.PrinterTypePaperPoolChanged.
        /// </summary>
        event EventHandler<EntityChangedEventArgs> PaperPoolChanged;
        #endregion

        #region - Paper Sizes setting -
        
        /// <summary>
        /// Updates paper sizes assignments for given paper.
        /// </summary>
        /// <param name="paperID">Paper for which we are editing paper size assignments.</param>
        /// <param name="sizesForDelete">Assignments to be removed.</param>
        /// <param name="sizesToAdd">Assignments to be added.</param>
        /// <returns>Status of the result (sql exception message, null if all good.</returns>
        string UpdatePaperSizesAssignment(Guid paperID, List<Guid> sizesForDelete, List<Guid> sizesToAdd);

        /// <summary>
        /// Updates paper sizes pool on the server.
        /// </summary>
        /// <param name="sizesForDelete">Paper sizes to be deleted.</param>
        /// <param name="sizesToAdd">Paper sizes to be added.</param>
        /// <returns>Status of the result (sql exception message, null if all good.</returns>
        string UpdatePaperSizes(List<Guid> sizesForDelete, Dictionary<Guid, PaperSizeSettings> sizesToAdd);

        /// <summary>
        /// isRoll selects roll or non-roll defaults, keyed by paper size id in the same shape as
        /// the sizesToAdd argument of UpdatePaperSizes.
        /// </summary>
        Dictionary<Guid, PaperSizeSettings> GetDefaultSizes(bool isRoll);
        
        #endregion

        /// <summary>
        /// Two separate checks by id. A paper can be tested against each independently.
        /// </summary>
        bool IsCustom(Guid id);
        bool IsQUARORIOMedia(Guid id);
    }
}
