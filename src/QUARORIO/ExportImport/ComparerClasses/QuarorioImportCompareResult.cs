using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Internal implementation of the IQuarorioImportCompareResult interface.
    /// </summary>
    public class QuarorioImportCompareResult : IQuarorioImportCompareResult
    {
        #region Constructors
        /// <summary>
        /// The parameterless constructor leaves every flag false, both IDs Guid.Empty and both
        /// lists empty, so a result starts as "nothing possible, nothing chosen".
        /// </summary>
        public QuarorioImportCompareResult()
        { }
        #endregion

        #region Internal implementations of the IQuarorioImportCompareResult Interface
        /// <summary>
        /// Guid.Empty is the default here, so an unset identity is not null.
        /// </summary>
        private Guid _dataTypeId = Guid.Empty;
        /// <summary>
        /// gets or sets the DataTypeID
        /// </summary>
        public Guid DataTypeID
        {
            get { return _dataTypeId; }
            set { _dataTypeId = value; }
        }

        /// <summary>
        /// Holds the ID of the matching item already installed; it stays Guid.Empty when no match
        /// was assigned.
        /// </summary>
        private Guid _existingDataTypeID = Guid.Empty;
        /// <summary>
        /// gets or sets the corresponding ExistingDataTypeID
        /// </summary>
        public Guid ExistingDataTypeID
        {
            get { return _existingDataTypeID; }
            set { _existingDataTypeID = value; }
        }

        private ImportDataType _importDataType;
        /// <summary>
        /// gets or sets the ImportDataType
        /// </summary>
        public ImportDataType ImportDataType
        {
            get { return _importDataType; }
            set { _importDataType = value; }
        }

        private string _importDataTypeName;
        /// <summary>
        /// gets or sets the ImportDataType Name
        /// </summary>
        public string ImportDataTypeName
        {
            get { return _importDataTypeName; }
            set { _importDataTypeName = value; }
        }

        private string _importDataTypeVersion;
        /// <summary>
        /// gets or sets the ImportDataType Version
        /// </summary>
        public string ImportDataTypeVersion
        {
            get { return _importDataTypeVersion; }
            set { _importDataTypeVersion = value; }
        }

        private string _importMessage;
        /// <summary>
        /// gets or sets an ImportMessage
        /// </summary>
        public string ImportMessage
        {
            get { return _importMessage; }
            set { _importMessage = value; }
        }

        /// <summary>
        /// ImportPossible, ActivatePossible, ImportForbidden and OverwritePossible are set
        /// independently; this class does not keep them consistent with each other.
        /// </summary>
        private bool _importPossible = false;
        /// <summary>
        /// gets or sets a value indicating whether an Import is possible.
        /// </summary>
        public bool ImportPossible
        {
            get { return _importPossible; }
            set { _importPossible = value; }
        }

        private bool _activatePossible = false;
        /// <summary>
        /// gets or sets a value indicating whether an activation is possible.
        /// </summary>
        public bool ActivatePossible
        {
            get { return _activatePossible; }
            set { _activatePossible = value; }
        }

        private bool _importForbidden = false;
        /// <summary>
        /// gets or sets a value indicating whether an import is forbidden.
        /// </summary>
        public bool ImportForbidden
        {
            get { return _importForbidden; }
            set { _importForbidden = value; }
        }

        private bool _overwritePossible = false;
        /// <summary>
        /// gets or sets a value indicating whether overwriting a data type is possible.
        /// </summary>
        public bool OverwritePossible
        {
            get { return _overwritePossible; }
            set { _overwritePossible = value; }
        }

        /// <summary>
        /// DoImport and DoActivate record the choice and are not checked against the matching
        /// "Possible" flags here.
        /// </summary>
        private bool _doImport = false;
        /// <summary>
        /// gets or sets a value indicating whether the user wants to do an import.
        /// </summary>
        public bool DoImport
        {
            get { return _doImport; }
            set { _doImport = value; }
        }

        private bool _doActivate = false;
        /// <summary>
        /// gets or sets a value indicating whether the user wants to activate the data item.
        /// </summary>
        public bool DoActivate
        {
            get { return _doActivate; }
            set { _doActivate = value; }
        }

        private bool _renamed = false;
        /// <summary>
        /// gets or sets a value indicating whether to rename data type.
        /// </summary>
        public bool Renamed
        {
            get { return _renamed; }
            set { _renamed = value; }
        }

        /// <summary>
        /// Each pair is a label and the incoming value. The setter accepts null, and code reading
        /// the list must then handle null.
        /// </summary>
        private List<KeyValuePair<string, string>> _dataTypeDifferences = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// gets or sets the key value pair list of the differences which where found by the import compare.
        /// </summary>
        public List<KeyValuePair<string, string>> DataTypeDifferences
        {
            get { return _dataTypeDifferences; }
            set { _dataTypeDifferences = value; }
        }

        /// <summary>
        /// Nested results for sub-items, so one result can form a tree of differences.
        /// </summary>
        private List<IQuarorioImportCompareResult> _detailsDifferences = new List<IQuarorioImportCompareResult>();
        /// <summary>
        /// gets or sets the other import compare result found by the subitem compare.
        /// </summary>
        public List<IQuarorioImportCompareResult> DetailsDifferences
        {
            get { return _detailsDifferences; }
            set { _detailsDifferences = value; }
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// This method adds an IQuarorioImportCompareResult object to the DetailsDifferences list.
        /// </summary>
        public bool AddDifferenceToList(IQuarorioImportCompareResult difference)
        {
            bool result = true;
            try
            {
                _detailsDifferences.Add(difference);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        #endregion
    }
}
