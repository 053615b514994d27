using System;

namespace QUARORIO.CPTypes.Interfaces.Controller.Job
{
    /// <summary>
    /// The event argument for the JobRemove
    /// </summary>
    public class JobRemoveProgressEventArguments : EventArgs
    {
        /// <summary>
        /// Public mutable fields with no constructor. If the raiser leaves them unset, Progress is
        /// 0 and Name is null.
        /// </summary>
        public double Progress;
        public string Name;
    }
}
