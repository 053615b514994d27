using System;
using QUARORIO.CPTypes;

namespace QUARORIO.Db
{
    /// <summary>
    /// This class is used to store Information about an old job, if it is put on hold because of a changed version or standard.
    /// It is used to restart an old job without the need of the file (performance)
    /// </summary>
    public class JobState
    {
        /// <summary>
        /// LastUpdate starts at 0, and both state strings start as null until they are set.
        /// </summary>
        public PrintStatus State;
        public Guid JobID = Guid.Empty;
        public String Message;
        public long LastUpdate = 0;
        public String WaitForUserActionState = null;
        public String PutJobOnHold = null;
    }

    /// <summary>
    /// This represents a data base representation of a job file for job creation / restart
    /// </summary>
    public class DbJobFile
    {
        /// <summary>
        /// JobID is Guid.Empty until it is assigned.
        /// </summary>
        public Guid JobID = Guid.Empty;
        public PrintStatus JobState;
        public String FileType;
        public String FileName;
    }
}
