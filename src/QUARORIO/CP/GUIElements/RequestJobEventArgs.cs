using System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// A requested job came from the cache; ContainsOpenColorStd tells whether one of its images
    /// is proofed to an OpenColor standard.
    /// </summary>
    public class RequestJobEventArgs : EventArgs
    {
        public RequestJobEventArgs(IJob job, bool containsOpenColorStd)
        {
            Job = job;
            ContainsOpenColorStd = containsOpenColorStd;
        }

        public IJob Job { get; private set; }

        public bool ContainsOpenColorStd { get; private set; }
    }
}
