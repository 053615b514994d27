using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using BasicTools.Logging;

namespace QUARORIO.CP.Controller
{
    [Log("SpotColor")]
    /// <summary>
    /// Represents SpotColor Dialog Controller
    /// </summary>
    public class SpotColorDialogController : DialogController, Dialogs.Interfaces.ICaliSetCtrlController, ISpotColorDialogController
    {
        public const string _spotColorErrorMsg = "Internal Message: Incorrect input";

        private string _defaultSpotColorPath;
        private SpotColor _sourceSpotColor;
        private SpotColor _spotColor;
        private SpotColorDetail _spotColorDetail;
        private SpotColor _importedSpotColor;
        private SpotColorDetail _importedSpotColorDetail;
        private bool _isNew;
        private bool _isDuplicated = false;

        /// <summary>
        /// Construct a new instance of <see cref="SpotColorDialogController"/>
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="spotColor"></param>
        /// <param name="spotColorDetailID"></param>
        /// <param name="importedSpotColor"></param>
        /// <param name="importedSpotColorDetailID"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="isShowDeactivated"></param>
        /// <param name="isNew"></param>
        /// <param name="defaultSpotColorPath"></param>
        public SpotColorDialogController(ControllerFactory factory, SpotColor spotColor, Guid spotColorDetailID, SpotColor importedSpotColor, Guid importedSpotColorDetailID, DialogAccessLevel dlgAccessLevel, bool isShowDeactivated, bool isNew, string defaultSpotColorPath)
            : base(factory, dlgAccessLevel, isShowDeactivated)
        {
            // The detail lookups below read from the spotColor argument directly, so SpotColor and
            // SpotColorDetail always start out describing the same object.
            _isNew = isNew;

            _spotColor = spotColor;
            _importedSpotColor = importedSpotColor;

            _defaultSpotColorPath = defaultSpotColorPath;

            /* copy the original spotcolor from the Pool and Get the selected calibration container if that exists */
            if (_spotColor != null)
            {
                // An empty detail ID means no detail was chosen, so the first detail is taken
                // instead of looking one up by ID.
                if (spotColorDetailID == Guid.Empty)
                {
                    _spotColorDetail = spotColor.GetFirstDetail();
                }
                else
                {
                    _spotColorDetail = spotColor.GetDetail(spotColorDetailID);
                }

                // The pool is queried by the edited object's ID, so SourceSpotColor holds whatever
                // the pool currently stores for that ID, which may be a different instance from
                // the one being edited.
                _sourceSpotColor = Pools.SpotColorPool.GetSpotColor(spotColor.ID);
            }

            if (_importedSpotColor != null)
            {
                // Unlike the main spot colour, an empty ID is passed straight to GetDetail here
                // with no fall back to the first detail.
                _importedSpotColorDetail = _importedSpotColor.GetDetail(importedSpotColorDetailID);
            }
        }

        /// <summary>
        /// Gets or sets a value indicate that the main spotcolor.
        /// </summary>
        public SpotColor SourceSpotColor
        {
            get
            {
                return _sourceSpotColor;
            }
            set
            {
                _sourceSpotColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicate that the spotcolor is selected or edited.
        /// </summary>
        public SpotColor SpotColor
        {
            get
            {
                return _spotColor;
            }
            set
            {
                _spotColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicate that the spotcolor is selected or edited.
        /// </summary>
        public SpotColorDetail SpotColorDetail
        {
            get
            {
                return _spotColorDetail;
            }
            set
            {
                _spotColorDetail = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating that the main imported spotcolor
        /// </summary>
        public SpotColor ImportedSpotColor
        {
            get
            {
                return _importedSpotColor;
            }
            set
            {
                _importedSpotColor = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicating that the spotcolor is imported or edited
        /// </summary>
        public SpotColorDetail ImportedSpotColorDetail
        {
            get
            {
                return _importedSpotColorDetail;
            }
            set
            {
                _importedSpotColorDetail = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the user interface have to create a new calibration or user wants to edit a exist one
        /// </summary>
        public bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the user interface have to duplicate the current db3 file
        /// </summary>
        public bool IsDuplicated
        {
            get
            {
                return _isDuplicated;
            }

            // Setting this to true copies the db3 file immediately, so every true assignment makes
            // another copy. The result of DuplicateDb3 is dropped, which means a failed copy
            // leaves the flag true with InputPath unchanged.
            set
            {
                _isDuplicated = value;
                if (value)
                {
                    DuplicateDb3();
                }
            }
        }

        /// <summary>
        /// Returns a reference for the spot set tool interface
        /// </summary>
        public ISpotSetTool SpotSetTool
        {
            get
            {
                return CPSystem.SpotSetTool;
            }
        }

        /// <summary>
        /// Returns a reference for the spot color cache
        /// </summary>
        public ISpotColorCache SpotColorCache
        {
            get
            {
                return CPSystem.SpotColorCache;
            }
        }

        /// <summary>
        /// Returns the default gamut file
        /// </summary>
        public string DefaultGamutFile
        {
            get
            {
                return CPSystem.SystemDefaults.DefaultGamutFile;
            }
        }

        /// <summary>
        /// Returns a default spotColor path
        /// </summary>
        public string DefaultSpotColorPath
        {
            get
            {
                string translatedPath = string.Empty;
                PathType pathType = PathType.Directory;
                // The stored default path may be relative. It is resolved as a directory each time
                // the property is read, and nothing is cached.
                CPSystem.PathTranslator.TranslateToAbsolutePath(_defaultSpotColorPath, ref translatedPath, ref pathType);
                return translatedPath;
            }
        }

        /// <summary>
        /// Entity Updates pool
        /// </summary>
        public IEntityUpdateItemPool EntityUpdates
        {
            get
            {
                return CPSystem.EntityUpdate.EntityUpdateItemPool;
            }
        }

        /// <summary>
        /// Spot colour details are never treated as OC details by this controller.
        /// </summary>
        public bool IsOCDetail
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Verifies that the spot face is unique for the specified spot color
        /// </summary>
        /// <returns>true if it's unique otherwise false</returns>
        public bool IsSpotColorUnique()
        {
            string name = this.SpotColor.Name;

            // A blank name can't clash with anything, so it counts as unique here and is rejected
            // later by Validate.
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            Guid id = this.SpotColorDetail.ID;

            SpotColor[] spotColors = Pools.SpotColorPool.Get();

            if (spotColors == null)
            {
                return true;
            }

            // Compare all spotFaces from spotColors
            foreach (SpotColor sc in spotColors)
            {
                if (sc.Name == name)
                {
                    // A spot colour that shares this one's ID is skipped unless the dialog is
                    // creating a new entry, so an edited colour isn't reported as a clash with its
                    // own stored copy.
                    if (sc.ID != this.SpotColor.ID || this.IsNew)
                    {
                        foreach (SpotColorDetail detail in sc.GetDetails())
                        {
                            // A clash needs both an equal name and a detail equal to the one being
                            // edited, so one name may hold several distinct details.
                            if (detail.Equals(this.SpotColorDetail))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies that the spot color name is unique for the specified spot color
        /// </summary>
        /// <returns>true if it's unique otherwise false</returns>
        public bool IsUniqueSpotColorName()
        {
            return true;
        }

        /// <summary>
        /// Performs a validation over spot color input values
        /// </summary>
        /// <returns>true for valid input otherwise false</returns>
        public bool Validate()
        {
            // Validation needs _spotColor to be set. A missing name, a null detail array or any
            // single failing detail makes the whole spot colour invalid.
            if (string.IsNullOrEmpty(_spotColor.Name))
            {
                return false;
            }

            SpotColorDetail[] detailCollection = _spotColor.GetDetails();

            if (detailCollection == null)
            {
                return false;
            }

            foreach (SpotColorDetail detail in detailCollection)
            {
                if (!ValidateDetail(detail))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a list of spot set names from a specified file
        /// </summary>
        /// <param name="inputPath">The input path.</param>
        /// <returns>Spot set names</returns>
        public List<string> GetNameForSpotColorSet(string inputPath)
        {
            try
            {
                // An empty path is logged and yields an empty list rather than an exception.
                if (string.IsNullOrEmpty(inputPath)) {
                    global::BasicTools.Logging.Logging.LogMessage(_spotColorErrorMsg);
                    return new List<string>();
                }

                List<string> spotSetNames;
                CPSystem.Interop.SpotColorDB.GetSpotSets(inputPath, out spotSetNames);
                return spotSetNames;
            }
            catch (Exception exc)
            {
                if (!string.IsNullOrEmpty(inputPath))
                {
                    global::BasicTools.Logging.Logging.LogMessage(inputPath);
                }
                // Any failure from the database layer is wrapped with the path as its message, so
                // callers only need to catch ArgumentException.
                throw new ArgumentException(inputPath, exc);
            }
        }

        /// <summary>
        /// Returns a list of spot set names from a specified spot set
        /// </summary>
        /// <param name="spotSet"></param>
        /// <param name="spotSetType"></param>
        /// <returns></returns>
        public List<string> GetNameForSpotColorSet2(string spotSet, SpotDbType spotSetType)
        {
            List<string> spotSetNames;
            // MakeInitXml returns null when building the XML fails, and that null is passed
            // straight on to GetSpotSets.
            string initString = MakeInitXml(spotSet, spotSetType);
            CPSystem.Interop.SpotColorDB.GetSpotSets(initString, out spotSetNames);
            return spotSetNames;
        }

        /// <summary>
        /// Duplicates the db3 file in current folder and links it to the cloned spot color detail
        /// </summary>
        public IQuarorioResult DuplicateDb3()
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // A missing source file is reported as an error result and InputPath stays unchanged.
            if (File.Exists(_spotColorDetail.InputPath))
            {
                FileInfo sourceFile = new FileInfo(_spotColorDetail.InputPath);


                string destinationFile = GetDestinationDb3FilePath(sourceFile);
                try
                {
                    // Overwrite is false, so if another process creates the chosen name first the
                    // copy throws and is reported as a failed copy.
                    FileInfo createdFile = sourceFile.CopyTo(destinationFile, false);

                    // The copy may inherit a read-only flag from the source, which is cleared here
                    // so the duplicate can be written. Only after that is the detail pointed at
                    // the new file.
                    createdFile.IsReadOnly = false;
                    _spotColorDetail.InputPath = createdFile.FullName;
                }
                catch (Exception)
                {
                    Trace(TraceLevels.Error, "Failed to copy .db3 file from" + sourceFile.FullName + " to " + destinationFile);
                    result = QuarorioResultFactory.GetCustomError("Failed to copy .db3 file.");

                }
            }
            else
            {
                result = QuarorioResultFactory.GetCustomError("Input .db3 file not found");
            }

            return result;
        }

        /// <summary>
        /// Verifies whether any duplicate exist for spot color details in the chosen spot colors.
        /// all details are considerered important in terms of verification process
        /// </summary>
        /// <param name="spotSetName"></param>
        /// <param name="spotSetVersion"></param>
        /// <returns>
        /// true if a duplicate is found otherwise false
        /// </returns>
        public bool HasDuplicateSpotColorDetail(string spotSetName, string spotSetVersion)
        {
            bool hasDupDetail = false;

            // Standard access level skips the check and always reports no duplicate.
            if (DialogAccessLvl == DialogAccessLevel.Standard)
            {
                return hasDupDetail;
            }

            SpotColor spotColor = Pools.SpotColorPool.GetSpotColorByName(spotSetName);
            if (spotColor == null)
            {
                return hasDupDetail;
            }

            foreach (SpotColorDetail detail in spotColor.GetDetails())
            {
                // Only the version is compared, and the detail currently being edited is excluded
                // so it doesn't match itself.
                if (detail.Version == spotSetVersion && detail.ID != _spotColorDetail.ID)
                {
                    hasDupDetail = true;
                    break;
                }
            }

            return hasDupDetail;
        }

        /// <summary>
        /// Creates a string representing xml content from a spot set name
        /// </summary>
        /// <param name="spotSet">The spot set.</param>
        /// <param name="spotDbType">Type of the spot database.</param>
        /// <returns>
        /// Returns a string representing xml content from a spot set name
        /// </returns>
        private string MakeInitXml(string spotSet, SpotDbType spotDbType)
        {
            try
            {
                using (XmlTextWriterString writer = new XmlTextWriterString())
                {
                    writer.WriteStartElement("EskoSpotSet");

                    // The database path always ends with a backslash in the XML, so "C:\\Spots"
                    // becomes "C:\\Spots\\".
                    if (!spotSet.EndsWith("\\"))
                    {
                        spotSet += "\\";
                    }
                    writer.WriteElementString("DBPath", spotSet);

                    writer.WriteElementString("DBType", spotDbType.ToString());

                    writer.WriteEndElement();
                    writer.Close();

                    return writer.GetXml();
                }
            }
            catch (Exception)
            {
            }

            // Any exception while writing the XML gives null instead of an error.
            return null;
        }

        /// <summary>
        /// Returns a inexistent file path for a duplicate
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <returns></returns>
        private string GetDestinationDb3FilePath(FileInfo sourceFile)
        {
            string destinationFile = string.Empty;
            bool fileDoesNotExist = false;
            int counter = 1;

            // Counters are tried from 1 upward, with the counter and an underscore placed before
            // the localized copy text, until a name not on disk is found. This loops for as long
            // as candidate names keep existing.
            while (!fileDoesNotExist)
            {
                string targetFileName = CPHelper.GetCopyOfString(sourceFile.Name, counter + "_" + Resources.Main_CopyOfString);
                string possibleFilePath = Path.Combine(sourceFile.Directory.FullName, targetFileName);

                if (File.Exists(possibleFilePath))
                {
                    counter++;
                }
                else
                {
                    fileDoesNotExist = true;
                    destinationFile = possibleFilePath;
                }
            }

            return destinationFile;
        }
        /// <summary>
        /// Verifies that the specified spot color is valid
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        private bool ValidateDetail(SpotColorDetail detail)
        {
            // Only an exact empty version is rejected. A null version passes this check.
            if (detail.Version == string.Empty)
            {
                return false;
            }

            if (detail.CaliContainerIDs.Count == 0)
            {
                return false;
            }

            List<Guid> caliContainers = detail.CaliContainerIDs;
            ICaliContainerPool caliContainerPool = Pools.CaliContainers;

            foreach (Guid containerID in caliContainers)
            {
                // Every linked calibration container must still be in the pool. One dangling ID
                // makes the detail invalid.
                if (!caliContainerPool.CaliContainerExist(containerID))
                {
                    return false;
                }
            }

            bool result = true;
            object tag = detail.Tag;

            // The Tag may carry its own validation, and it takes part only when it implements
            // IValidate.
            if (tag != null && tag is IValidate)
            {
                result = ((IValidate)tag).Validate();
            }

            return result;
        }

        /// <summary>
        /// Gets the collection of ICaliContainer that are currently used and in the caliContainer pool
        /// </summary>
        public ICaliContainerEditableCollection RelatedCaliContainers
        {
            get
            {
                if (_spotColorDetail != null)
                {
                    // The cast gives null if the collection isn't editable. The imported version
                    // below has no null guard on its detail.
                    return _spotColorDetail.GetCaliContainerCollection(this.Pools.CaliContainers) as ICaliContainerEditableCollection;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the collection of ICaliContainer that are currently used and in the caliContainer pool
        /// </summary>
        public ICaliContainerEditableCollection RelatedImportedCaliContainers
        {
            get
            {
                return _importedSpotColorDetail.GetCaliContainerCollection(Pools.CaliContainers) as ICaliContainerEditableCollection;
            }
        }

        /// <summary>
        /// Gets a spot color filter for cali containers
        /// </summary>
        public ICaliContainerFilter CaliContainersFilter
        {
            get
            {
                CaliContainerFilter spotColorFilter = new CaliContainerFilter(this.Pools.PaperPool, Pools.PrinterTypePool);

                List<CaliContainer> cList = Pools.CaliContainers.Get();
                spotColorFilter.Init(cList);

                return spotColorFilter;
            }
        }

        /// <summary>
        /// Checks whether the input path has .DB3 extension
        /// </summary>
        /// <param name="inputPath">Path to be verified</param>
        /// <returns>True if inputPath is a .DB3, otherwise false</returns>
        public bool IsDb3Path(string inputPath)
        {
            bool isDb3 = false;

            string extension = Path.GetExtension(inputPath);
            // Surrounding whitespace is ignored and case doesn't matter, so "x.DB3 " counts as
            // db3.
            if (extension != null && string.Equals(extension.Trim(), ".db3", StringComparison.OrdinalIgnoreCase))
            {
                isDb3 = true;
            }

            return isDb3;
        }

        public bool RemoveSpotColor(SpotColorDetail detail)
        {
            DetailsController dc = new DetailsController(this.Factory);

            List<IDetail> details = new List<IDetail>() { detail };

            // GetReferences may replace the list. An empty result means nothing is removed and
            // false is returned.
            dc.GetReferences(ref details);

            if (details.Count == 0)
            {
                return false;
            }

            return dc.Remove(details);
        }
    }
}
