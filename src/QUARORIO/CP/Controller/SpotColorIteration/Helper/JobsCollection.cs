using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// The jobs the job monitor follows, by job id, in the order they were added.
    /// </summary>
    public class JobsCollection
    {
        private readonly Dictionary<Guid, JobItem> _jobs = new Dictionary<Guid, JobItem>();
        private readonly List<JobItem> _order = new List<JobItem>();

        public void Add(Guid jobId, JobItem job)
        {
            _jobs.Add(jobId, job);
            _order.Add(job);
        }

        public void Clear()
        {
            _jobs.Clear();
            _order.Clear();
        }

        public bool Contains(Guid jobId)
        {
            return _jobs.ContainsKey(jobId);
        }

        public JobItem this[Guid jobId]
        {
            get { return _jobs[jobId]; }
        }

        public int Count
        {
            get { return _order.Count; }
        }

        /// <summary>
        /// The jobs in the order they were added.
        /// </summary>
        public JobItem[] Params
        {
            get { return _order.ToArray(); }
        }

        /// <summary>
        /// The number of frames of all jobs.
        /// </summary>
        public int FrameCount
        {
            get { return _order.Sum(j => j.FrameIds == null ? 0 : j.FrameIds.Count); }
        }

        /// <summary>
        /// True when every job is finished.
        /// </summary>
        public bool IsFinished
        {
            get { return _order.All(j => j.IsFinished); }
        }
    }
}
