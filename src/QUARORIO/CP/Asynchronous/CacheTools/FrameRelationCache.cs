/*
 * Keeps an in-memory map from each frame ID to the ID of the job that owns it, loaded in full from
 * the database when constructed and then kept current by refresh calls. Updates either reload the
 * whole map or apply single adds, moves and deletes. Readers get a job-to-frames grouping built
 * from that map. All access to the map goes through one lock object.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.Asynchronous.CacheTools
{
    /// <summary>
    /// Holds the Frame-Job relation in memory.
    /// </summary>
    public class FrameRelationCache : IFrameRelationCache
    {
        #region Members

        private readonly IDbGUI _db;
        private readonly object _lock = new object();
        /// <summary>
        /// Frame ID to job ID. One frame belongs to at most one job, while a job can have many
        /// frames.
        /// </summary>
        private Dictionary<Guid, Guid> _framesForJobs = new Dictionary<Guid, Guid>();
        #endregion

        #region Constructors

        public FrameRelationCache(IDbGUI db)
        {
            _db = db;
            _framesForJobs = _db.GetFramesForJobs();
        }

        #endregion

        #region IFrameRelationCache implementation
        
        /// <summary>
        /// Refresh logic for the frame cache. Bases on updated frame IDs (if not fullRefresh)
        /// </summary>
        /// <param name="updateIDs">Frames requested for update.</param>
        /// <param name="fullRefresh">If true, all frames are refreshed.</param>
        public void RefreshFrameFromDatabase(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // A full refresh replaces the whole map and ignores updateIDs.
            if (fullRefresh)
            {
                lock (_lock)
                {
                    _framesForJobs = _db.GetFramesForJobs();
                }
                return;
            }

            if (null == updateIDs)
            {
                return;
            }

            // Each element must be an UpdateFrameItem, because the foreach casts it and a
            // different UpdateItem type would throw. The lock is taken per item, so a reader can
            // see a batch that is only partly applied.
            foreach (UpdateFrameItem item in updateIDs)
            {
                if (item.IsActionDelete)
                {
                    lock (_lock)
                    {
                        // Removing a frame that is not in the map is a no-op.
                        _framesForJobs.Remove(item.ID);
                    }
                }
                else
                {
                    lock (_lock)
                    {
                        // The indexer adds a new frame or moves an existing frame to its new job.
                        _framesForJobs[item.ID] = item.JobID;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the frame-job relation.
        /// </summary>
        /// <returns>Returns the frame-job relation</returns>
        public Dictionary<Guid, List<Guid>> GetFramesByJobs()
        {
            // Inverts the map, so {f1→j1, f2→j1, f3→j2} becomes {j1:[f1,f2], j2:[f3]}. Jobs
            // without frames do not appear. The result is a new dictionary that callers can use
            // outside the lock.
            Dictionary<Guid, List<Guid>> framesPerJobs = new Dictionary<Guid, List<Guid>>();
            lock (_lock)
            {
                foreach (KeyValuePair<Guid, Guid> pair in _framesForJobs)
                {
                    if (!framesPerJobs.TryGetValue(pair.Value, out List<Guid> frames))
                    {
                        frames = new List<Guid>();
                        framesPerJobs.Add(pair.Value, frames);
                    }
                    frames.Add(pair.Key);
                }
            }
            return framesPerJobs;
        }

        #endregion
    }
}
