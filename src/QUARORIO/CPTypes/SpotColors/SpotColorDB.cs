/*
 * Keeps an ordered list of spot set items, hands it to the spot set tool for preparation and
 * caches color lookups that the database connector resolves against that list. The list is set
 * through the SpotSetItems setter or an Init overload; the setter, the first two Init overloads
 * and ReplaceInstallationPath also run the tool's preparation step, while the other list edits
 * only replace the list. TempFileCreator maps each original file path to a temporary copy under a
 * lock and deletes the copies on Dispose. SpotColorTempFileCreator pairs two such creators, one
 * for spot databases and one for gamut files, and links each database path to its gamut file so
 * both copies can be found from the database path.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using BasicTools.Logging;
using BasicTools;
using System.IO;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.SpotColors
{
    /// <summary>
    /// An abstract interface to the spot colors DB
    /// </summary>
    public class SpotColorDb
    {
        /// <summary>
        /// Used by ReloadSpotList and ReplaceInstallationPath to prepare the current items.
        /// </summary>
        private ISpotSetTool _spotSetTool = null;
        private IDb3Connector _spotColorPool = null;
        /// <summary>
        /// Null until Init or the setter runs; its order is the order passed to SearchColor, and
        /// ReorderSpotSetList can move one set to the front.
        /// </summary>
        private IEnumerable<ISpotSetItem> _spotSetItems = null;
        /// <summary>
        /// Cache keyed as name_setName_gamut; entries are never removed, so a key returns the first
        /// stored result even after the spot set list changes.
        /// </summary>
        private Dictionary<string, ColorDefinition.ColorDefinition> _definitions = new Dictionary<string, ColorDefinition.ColorDefinition>();

        /// <summary>
        /// creates a SpotColorDb
        /// </summary>
        /// <param name="spotSetTool">Instance of  spot set tool class</param>
        /// <param name="spotColorPool">The connection to the database instance see QUARORIOSpotColorStoredProcedures for the database access method</param>
        public SpotColorDb(ISpotSetTool spotSetTool, IDb3Connector spotColorPool)
        {

            _spotSetTool = spotSetTool;
            _spotColorPool = spotColorPool;
        }

        /// <summary>
        /// Sets the spot sets that are used in the spot color search methods
        /// </summary>
        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            get
            {
                return _spotSetItems;
            }

            set
            {
                _spotSetItems = value;
                // Preparation runs right after the assignment, so the new items are prepared
                // before any search uses them.
                ReloadSpotList();
            }
        }

        /// <summary>
        /// Gets the number of spot-sets
        /// </summary>
        public int Count
        {
            get
            {
                if (_spotSetItems == null)
                    return 0;

                // Copies the sequence only to count it, so a lazily evaluated sequence is
                // enumerated again on every call.
                List<ISpotSetItem> spotsets = new List<ISpotSetItem>(_spotSetItems);
                return spotsets.Count;
            }
        }

        /// <summary>
        /// Inits an empty spot color db 
        /// </summary>
        public void Init()
        {
            // An empty list rather than null lets Count return 0 and lets InsertSpotRange and
            // RemoveRange work.
            _spotSetItems = new List<ISpotSetItem>();
            ReloadSpotList();
        }

        /// <summary>
        /// Inits the spot color db with an IEnumerable of SpotSetItems
        /// </summary>
        /// <param name="spotSetItems">The SpotSetItems</param>
        public void Init(IEnumerable<ISpotSetItem> spotSetItems)
        {
            if (spotSetItems == null)
                _spotSetItems = new List<ISpotSetItem>();
            else
                _spotSetItems = new List<ISpotSetItem>(spotSetItems);

            ReloadSpotList();
        }

        /// <summary>
        /// Init the Spot-Color database with all spots defined in the profile
        /// </summary>
        /// <param name="list">List of corresponding spot-sets</param>
        public void Init(List<QUARORIO.Caching.Interfaces.IColorDefinitionAdmin> list)
        {
            List<ISpotSetItem> tmpSpots = new List<ISpotSetItem>();
            List<String> spotNames = new List<String>();

            for (int i = 0; i < list.Count; i++)
            {
                QUARORIO.Caching.Interfaces.IColorDefinitionAdmin tmpCD = list[i];
                // Two definitions count as the same spot set when set name, path, gradation and
                // database type all match; only the first is kept. Each item gets its index in the
                // input list, so indices can skip: if entries 0 and 1 match, the items get indices
                // 0 and 2.
                string compareSpot = tmpCD.SpotColorDbSetName + tmpCD.SpotColorDbPath + tmpCD.Gradation + tmpCD.SpotColorDbType.ToString().ToString();

                if (spotNames.Contains(compareSpot))
                    continue; // we should't add the same spotset twice

                spotNames.Add(compareSpot);
                SpotSetItem tempItem = new SpotSetItem(i, true, tmpCD);
                tmpSpots.Add(tempItem);
            }
            // Unlike the other Init overloads, this one stores the list without calling
            // ReloadSpotList.
            _spotSetItems = tmpSpots;
        }

        /// <summary>
        /// adjust the path in case of a profile moving
        /// </summary>
        /// <param name="path">new path</param>
        public void ReplaceInstallationPath(String path)
        {
            // The tool gets the new path with the items, and ReloadSpotList then prepares them
            // again without a path.
            _spotSetTool.PrepareSpotSetItems(_spotSetItems, path);
            ReloadSpotList();
        }

        /// <summary>
        /// Caches the database
        /// </summary>
        private void ReloadSpotList()
        {
            _spotSetTool.PrepareSpotSetItems(_spotSetItems);
        }

        /// <summary>
        /// Inserts a range into the SpotSet list
        /// </summary>
        /// <param name="index">the position to insert </param>
        /// <param name="imageSpotSetCollection">List of spot color sets</param>
        public void InsertSpotRange(int index, List<ISpotSetItem> imageSpotSetCollection)
        {
            if (_spotSetItems != null)
            {
                // Builds a new list instead of changing the stored one; when no list exists the
                // call does nothing. An index outside 0..Count makes InsertRange throw.
                List<ISpotSetItem> _newSpotSetItems = new List<ISpotSetItem>(_spotSetItems);
                _newSpotSetItems.InsertRange(index, imageSpotSetCollection);
                _spotSetItems = _newSpotSetItems;
            }
        }

        /// <summary>
        /// Removes a range of spot color sets from the SpotSet list
        /// </summary>
        /// <param name="spotSetCollection"></param>
        public void RemoveRange(List<ISpotSetItem> spotSetCollection)
        {
            // Requires a list from Init or the setter, since the List constructor throws on null.
            // Remove drops only the first equal entry per item.
            List<ISpotSetItem> _newSpotSetItems = new List<ISpotSetItem>(_spotSetItems);
            foreach (ISpotSetItem spotSetItem in spotSetCollection)
            {
                _newSpotSetItems.Remove(spotSetItem);
            }
            _spotSetItems = _newSpotSetItems;
        }

        /// <summary>
        /// Reorders the SpotSetList if needed
        /// </summary>
        /// <param name="channel">The channel with the color defintion which should be used</param>
        public void ReorderSpotSetList(Caching.Interfaces.IChannel channel)
        {
            if (_spotSetItems == null)
                return;

            List<ISpotSetItem> tmpSpotSetList = null;
            // Only colors found in a database take part; the match uses the source path and
            // internal set name, and the first match wins.
            if (channel.ColorDefinition.FoundInDB)
            {
                string setName = channel.ColorDefinition.SpotColorDbSetName;
                string dbPath = channel.ColorDefinition.SpotColorDbPath;
                SpotDbType dbType = channel.ColorDefinition.SpotColorDbType;

                foreach (ISpotSetItem item in _spotSetItems)
                {
                    if (item.SpotDBSource == dbPath &&
                        item.InternalSetName == setName)
                    {
                        tmpSpotSetList = new List<ISpotSetItem>();
                        tmpSpotSetList.Add(item);
                        break;
                    }
                }
            }
            if (tmpSpotSetList != null &&
                tmpSpotSetList.Count == 1)
            {
                foreach (ISpotSetItem item in _spotSetItems)
                {
                    // Reference comparison keeps every other item in its original order, so [A, B,
                    // C] with B matching becomes [B, A, C].
                    if (item != tmpSpotSetList[0])
                        tmpSpotSetList.Add(item);
                }
                _spotSetItems = tmpSpotSetList;
            }
        }

        public ColorDefinition.ColorDefinition GetColorDefinition(string name, string setName, Caching.Interfaces.IColorDefinitionAdmin cxfColor, string gamut)
        {
            // Example: name "Red", set "S1", gamut "G" gives the key "Red_S1_G"; a null result
            // from SearchColor is cached too.
            string mixed = name + "_" + setName + "_" + gamut;
            if (!_definitions.ContainsKey(mixed))
            {
                ColorDefinition.ColorDefinition colorDefinition = _spotColorPool.SearchColor(name, setName, new List<ISpotSetItem>(_spotSetItems), cxfColor, gamut);
                _definitions.Add(mixed, colorDefinition);
            }
            return _definitions[mixed];
        }
    }

    /// <summary>
    /// Handle the lifetime of all temp files needed for the spotcolor transformation
    /// </summary>
    [Log("SpotColorIteration")]
    public class TempFileCreator:TraceBase<TempFileCreator>,IDisposable
    {
        /// <summary>
        /// Maps an original file path to the path of its temporary copy.
        /// </summary>
        Dictionary<string, string> _tempFiles = new Dictionary<string, string>();

        #region IDisposable
        public void Dispose()
        {
            lock (_tempFiles)
            {
                // A single try covers all deletions, so one failing delete skips the remaining
                // files, yet the map is cleared either way.
                try
                {
                    foreach (string tempFile in _tempFiles.Values)
                    {
                        Trace(TraceLevels.Info, "Delete Tempfile: " + tempFile);

                        global::System.IO.File.Delete(tempFile);
                    }
                }
                catch (Exception e)
                {
                    Trace(e, "Failed to remove SpotColor temp files");
                }
                _tempFiles.Clear();
            }
        }

        /// <summary>
        /// Returns false with the existing copy's path when the file was copied before, and true
        /// after making a new copy.
        /// </summary>
        public bool TryCreateTempFile(string origFile, out string tempFile)
        {
            lock (_tempFiles)
            {
                if (_tempFiles.ContainsKey(origFile))
                {
                    tempFile = _tempFiles[origFile];
                    return false;
                }

                // GetTempFileName creates an empty file, which the copy then overwrites.
                string newTempFile = global::System.IO.Path.GetTempFileName();
                global::System.IO.File.Copy(origFile, newTempFile, true);
                Trace(TraceLevels.Info, "Create DB3 Copy: " + origFile + " -> " + newTempFile);

                FileInfo tempFileInfo = new FileInfo(newTempFile);
                // File.Copy keeps a read-only attribute from the original, and File.Delete in
                // Dispose fails on read-only files.
                tempFileInfo.IsReadOnly = false;

                tempFile = newTempFile;
                _tempFiles.Add(origFile, tempFile);
                return true;
            }

        }

        #endregion


        #region ITempFileCreator Members

        /// <summary>
        /// Empty string when no copy exists for the path.
        /// </summary>
        public string GetTempFile(string origFile)
        {
            lock (_tempFiles)
            {
                if (_tempFiles.ContainsKey(origFile))
                    return _tempFiles[origFile];
            }

            return string.Empty;
        }

        /// <summary>
        /// Reverse lookup by linear scan of the values; empty string when not found.
        /// </summary>
        public string GetOrigFile(string tempFile)
        {
            lock (_tempFiles)
            {
                foreach (string key in _tempFiles.Keys)
                {
                    if (_tempFiles[key] == tempFile)
                        return key;
                }

                return string.Empty;
            }

        }

        /// <summary>
        /// Drops only the mapping; the copy stays on disk and Dispose no longer deletes it.
        /// </summary>
        public void Remove(string origFile)
        {
            lock (_tempFiles)
            {
                _tempFiles.Remove(origFile);
            }
        }

        #endregion
    }

    /// <summary>
    /// Handles the temp copies of spot color databases and their gamut files
    /// </summary>
    [Log("SpotColorIteration")]
    public class SpotColorTempFileCreator : TraceBase<SpotColorTempFileCreator>, IDisposable
    {
        #region Members

        TempFileCreator _db3TempFiles = new TempFileCreator();
        TempFileCreator _gamutTempFiles = new TempFileCreator();

        /// <summary>
        /// Spot database path to original gamut file path, used by GetGamutTempFile.
        /// </summary>
        Dictionary<string, string> _gamutFiles = new Dictionary<string, string>();

        #endregion


        #region IDisposable

        public void Dispose()
        {
            _db3TempFiles.Dispose();
            _gamutTempFiles.Dispose();
            _gamutFiles.Clear();
        }
        #endregion

        #region ISpecialOriginalSpotColorFileProvider Members

        public string GetDbTempFile(string spotDb)
        {
            return _db3TempFiles.GetTempFile(spotDb);
        }

        public string GetDbOrigFile(string tempSpotDb)
        {
            return _db3TempFiles.GetOrigFile(tempSpotDb);
        }

        public string GetGamutTempFile(string spotDb)
        {
            if (_gamutFiles.ContainsKey(spotDb))
                return _gamutTempFiles.GetTempFile(_gamutFiles[spotDb]);

            return string.Empty;
        }

        public string GetGamutOrigFile(string tempSpotDb)
        {
            return _gamutTempFiles.GetOrigFile(tempSpotDb);
        }

        #endregion

        #region ISpecialSpotColorTempFilesCreator Members

        /// <summary>
        /// Three cases: a new database copy makes or reuses the gamut copy and returns true; an
        /// existing database copy with an existing gamut copy returns false with both existing
        /// paths; an existing database copy with a new gamut copy drops the database mapping, keeps
        /// the new gamut copy and returns true.
        /// </summary>
        public bool TryCreateTempFile(string spotDb, string gamutFile, out string tempDbFile, out string tempGamutFile)
        {
            if (!_db3TempFiles.TryCreateTempFile(spotDb, out tempDbFile))
            {
                //the two temp files do not fit -> remove the DB
                if (!_gamutTempFiles.TryCreateTempFile(gamutFile, out tempGamutFile))
                {
                    //nothing to do here
                    return false;
                }
                Trace(TraceLevels.Warning, "Gamut tempfile dont fit to spot color tempfile");
                // tempDbFile still holds the earlier copy's path, but that copy is no longer
                // tracked for deletion.
                _db3TempFiles.Remove(spotDb);
                _gamutFiles.Remove(spotDb);
            }
            // In the third case this call finds the gamut copy made above and returns its path
            // with false.
            _gamutTempFiles.TryCreateTempFile(gamutFile, out tempGamutFile);
            // Add throws if the database path is already mapped.
            _gamutFiles.Add(spotDb, gamutFile);
            return true;
        }
        #endregion
    }
}
