using QUARORIO.Db.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.Db.Workflow
{
    /// <summary>
    /// Tracks a hot folder's known files by ID across scan rounds. Each round has a tag; files
    /// whose RoundSwitch differs from it were not seen this round. Every dictionary access holds
    /// the lock on the dictionary.
    /// </summary>
    class FileScanContext
    {
        private readonly Dictionary<Guid, HFRegisterFile> _fileSwitches = new Dictionary<Guid, HFRegisterFile>();

        private static readonly Random s_random = new Random((int)DateTime.Now.Ticks);
        private const string c_characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        private string _thisRoundSwitch;
        private readonly Guid _hotfolderID;

        public FileScanContext(Guid hotfolderID)
        {
            _hotfolderID = hotfolderID;
        }

        public Guid HotfolderID { get { return _hotfolderID; } }

        /// <summary>
        /// With useCreated, URL and creation time must both match. No match returns null through
        /// the default pair.
        /// </summary>
        public HFRegisterFile GetFile(string strUrl, bool useCreated, DateTime dtCreated)
        {
            lock (_fileSwitches)
            {
                var result = _fileSwitches.FirstOrDefault(kvp => kvp.Value.URL == strUrl &&
                                                       (!useCreated ||
                                                       kvp.Value.Created == dtCreated));
                return result.Value;
            }
        }

        public List<Guid> GetFilesWithoutCurrentContext()
        {
            lock (_fileSwitches)
            {
                return _fileSwitches
                    .Where(kvp => kvp.Value.RoundSwitch != _thisRoundSwitch)
                    .Select(kvp => kvp.Key)
                    .ToList();
            }
        }

        public void RemoveFiles(List<Guid> list)
        {
            lock (_fileSwitches)
            {
                list.ForEach(delegate (Guid id) { _fileSwitches.Remove(id); });
            }
        }

        public void UpdateAll()
        {
            lock (_fileSwitches)
            {
                foreach (var entry in _fileSwitches)
                {
                    entry.Value.RoundSwitch = _thisRoundSwitch;
                }
            }
        }

        public void UpdateFile(HFRegisterFile file)
        {
            lock (_fileSwitches)
            {
                HFRegisterFile thisFile;
                if (!_fileSwitches.TryGetValue(file.id, out thisFile))
                {
                    _fileSwitches.Add(file.id, thisFile = file);
                }
                thisFile.RoundSwitch = _thisRoundSwitch;
            }
        }

        /// <summary>
        /// Marks the known file with this ID as seen in this round; an unknown ID changes nothing.
        /// </summary>
        public void UpdateContext(Guid fileID)
        {
            lock (_fileSwitches)
            {
                HFRegisterFile thisFile;
                if (_fileSwitches.TryGetValue(fileID, out thisFile))
                {
                    thisFile.RoundSwitch = _thisRoundSwitch;
                }
            }
        }

        public void NewRound(List<HFRegisterFile> files)
        {
            // The round tag is a single character drawn from c_characters; it differs from the
            // last round's, else a file seen then and missing now would count as seen.
            string lastRoundSwitch = _thisRoundSwitch;
            do
            {
                _thisRoundSwitch = string.Empty;
                int randomIndex = s_random.Next(0, c_characters.Length);
                _thisRoundSwitch += c_characters[randomIndex];
            } while (_thisRoundSwitch == lastRoundSwitch);

            lock (_fileSwitches)
            {
                // It might be that we have now *all* sorts of files from various batches. We just do not know
                // which are the files (in an enumerable file_id now struct list) - non longer on disk.
                // We want to find out, that's kind of what this all code is about.
                // And to that end, we want to drop all files from the _fileSwitches hashed list that are
                // not among the files as passed in.

                foreach (var entry in files)
                {
                    HFRegisterFile thisFile;
                    if (_fileSwitches.TryGetValue(entry.id, out thisFile))
                    {
                        thisFile.Created = entry.Created;

                        thisFile.URL = entry.URL;

                        thisFile.stat = entry.stat;

                        thisFile.LastModified = entry.LastModified;
                    }
                    else // new file!
                    {
                        _fileSwitches.Add(entry.id, entry);
                    }
                }

                // After the merge, the dictionary holds exactly the IDs in files. ToList finishes
                // enumerating the keys before any removal.
                var expected = files.Select(f => f.id).ToHashSet();
                var toBeRemoved = _fileSwitches.Keys.Except(expected).ToList();
                toBeRemoved.ForEach(id => _fileSwitches.Remove(id));
            }
        }
    }
}
