/*
 * Records, per workflow and per strip, which strip type was swapped for which, and persists that
 * map as JSON in a file under the given system path. All members work on one in-memory two-level
 * dictionary under a static lock: RegisterChange fills it, SaveSettings writes it out,
 * LoadSettings replaces it from disk, GetChange reads single entries, and DeleteAllChanges empties
 * it. A fresh instance sees nothing until LoadSettings or AnyChangeExist pulls the file in, so
 * registered changes must be saved before another instance can read them.
 */
using QUARORIO.CPTypes.PauseProofControlInline;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace QUARORIO.CP.ProofControlInline
{
    public class PauseProofControlInlineSettingsHandler : IPauseProofControlInlineSettingsHandler
    {
        /// <summary>
        /// Static, so every instance shares this lock even though each has its own dictionary and
        /// file path.
        /// </summary>
        private static readonly object _lockObject = new object();

        private readonly string _settingsFilePath;
        /// <summary>
        /// Outer key is the workflow ID, inner key the strip ID; each value holds the old and the
        /// replacement strip type ID.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, PauseProofControlInlineStripChange>> _wfsDictionary = new Dictionary<Guid, Dictionary<Guid, PauseProofControlInlineStripChange>>();

        public PauseProofControlInlineSettingsHandler(string systemPath)
        {
            if (String.IsNullOrEmpty(systemPath))
            {
                throw new ArgumentNullException();
            }

            _settingsFilePath = Path.Combine(systemPath, ProofControlInlineConstants.ProofControlInlinePausedWorkflowsFile);
        }

        public void RegisterChange(Guid workflowId, Guid stripId, PauseProofControlInlineStripChange stripChange)
        {
            // Any empty ID or a change lacking either strip type is refused, so every stored entry
            // names both the type to restore and the type that replaced it.
            if(workflowId == Guid.Empty || stripId == Guid.Empty || stripChange == null || stripChange.StripTypeOld == Guid.Empty || stripChange.StripTypeChanged == Guid.Empty)
            {
                throw new ArgumentNullException();
            }

            lock(_lockObject)
            {
                if(_wfsDictionary.ContainsKey(workflowId))
                {
                    // Dictionary.Add throws ArgumentException if the same strip is registered
                    // twice for one workflow without DeleteAllChanges in between.
                    _wfsDictionary[workflowId].Add(stripId, stripChange);
                }
                else
                {
                    Dictionary<Guid, PauseProofControlInlineStripChange> tempDict = new Dictionary<Guid, PauseProofControlInlineStripChange>();
                    tempDict.Add(stripId, stripChange);
                    _wfsDictionary.Add(workflowId, tempDict);
                }
            }
        }

        public PauseProofControlInlineStripChange GetChange(Guid workflowId, Guid stripId)
        {
            // A miss returns this new object, so callers tell a miss from a hit by checking its
            // type IDs against Guid.Empty.
            PauseProofControlInlineStripChange stripChange = new PauseProofControlInlineStripChange(); //by default is empty

            lock (_lockObject)
            {
                if (_wfsDictionary.ContainsKey(workflowId))
                {
                    if (_wfsDictionary[workflowId].ContainsKey(stripId))
                    {
                        stripChange = _wfsDictionary[workflowId][stripId];
                    }
                }
            }

            return stripChange;
        }

        public void DeleteAllChanges()
        {
            lock (_lockObject)
            {
                _wfsDictionary.Clear();
            }
        }

        public void SaveSettings()
        {
            lock (_lockObject)
            {
                // The old file is removed first, so with no changes no file remains and a later
                // load finds nothing to read.
                if (File.Exists(_settingsFilePath))
                {
                    File.Delete(_settingsFilePath);
                }

                if (_wfsDictionary.Count > 0)
                {
                    File.WriteAllText(_settingsFilePath, JsonConvert.SerializeObject(_wfsDictionary));
                }
            }
        }

        public void LoadSettings()
        {
            lock (_lockObject)
            {
                // A missing file, JSON that fails to parse, or a null result all leave the current
                // dictionary as it is.
                if (File.Exists(_settingsFilePath))
                {
                    try
                    {
                        var loaded = JsonConvert.DeserializeObject<Dictionary<Guid, Dictionary<Guid, PauseProofControlInlineStripChange>>>(File.ReadAllText(_settingsFilePath));
                        if (loaded != null)
                        {
                            _wfsDictionary = loaded;
                        }
                    }
                    catch (JsonException)
                    {
                    }
                }
            }
        }

        public bool AnyChangeExist()
        {
            bool any = false;
            lock (_lockObject)
            {
                // Calling LoadSettings here is allowed because a C# lock can be re-entered by the
                // same thread; an empty map triggers a disk read so saved changes are still seen.
                if (_wfsDictionary.Count == 0)
                    LoadSettings();
                any = _wfsDictionary.Count > 0;
            }
            return any;  
        }
    }
}
