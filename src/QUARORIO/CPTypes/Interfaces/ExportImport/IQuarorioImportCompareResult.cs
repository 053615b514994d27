/*
 * Describes the result of comparing one incoming item with what already exists. Separate flags say
 * whether import, activation or overwrite is possible or forbidden, and DoImport and DoActivate
 * record the choice made.
 */
using System;
using System.Collections.Generic;
namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    using ExportImport = QUARORIO.CPTypes.ExportImport;

    public interface IQuarorioImportCompareResult
    {
        Guid DataTypeID { get; set; }
        ExportImport.ImportDataType ImportDataType { get; set; }
        String ImportDataTypeName { get; set; }
        String ImportDataTypeVersion { get; set; }
        String ImportMessage { get; set; }
        bool ImportPossible { get; set; }
        bool ActivatePossible { get; set; }
        bool ImportForbidden { get; set; }
        bool OverwritePossible { get; set; }
        bool DoImport { get; set; }
        bool DoActivate { get; set; }
        bool Renamed { get; set; }
        Guid ExistingDataTypeID { get; set; }
        /// <summary>
        /// Differences are kept as name/value string pairs, and DetailsDifferences nests more
        /// results of the same type, so results can form a tree.
        /// </summary>
        List<KeyValuePair<String, String>> DataTypeDifferences { get; set; }
        List<IQuarorioImportCompareResult> DetailsDifferences { get; set; }

        bool AddDifferenceToList(IQuarorioImportCompareResult difference);
    }
}
