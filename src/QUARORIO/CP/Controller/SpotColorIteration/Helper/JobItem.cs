using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// A job the job monitor follows: its frames, its last print status and message, and whether
    /// its results have been taken.
    /// </summary>
    public class JobItem
    {
        public JobItem(Guid id, string name, List<Guid> frameIds)
        {
            ID = id;
            Name = name;
            FrameIds = frameIds;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        public List<Guid> FrameIds { get; private set; }

        public PrintStatus PrintStatus { get; set; }

        public string PrintMessage { get; set; }

        public bool IsFinished { get; set; }
    }
}
