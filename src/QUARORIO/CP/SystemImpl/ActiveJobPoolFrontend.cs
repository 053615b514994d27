// The print service feed that fills this pool is not part of this program, so it is a plain
// stand-in: it holds no active job, Get finds none and ActiveJobAdded is never raised; the job
// views then show the database state.
using System;
using QUARORIO.CPTypes.JobList;

namespace QUARORIO.CP.SystemImpl
{
    /// <summary>
    /// Front end of the jobs the print service is working on right now (their live status and
    /// phase texts). One pool serves the whole process.
    /// </summary>
    public sealed class ActiveJobPoolFrontend : IActiveJobPool
    {
        private static readonly ActiveJobPoolFrontend s_instance = new ActiveJobPoolFrontend();

        private ActiveJobPoolFrontend()
        {
        }

        public static IActiveJobPool Create()
        {
            return s_instance;
        }

        public IActiveJob Get(Guid jobId)
        {
            return null;
        }

        public event EventHandler<ActiveJobAddedEventArgs> ActiveJobAdded
        {
            add { }
            remove { }
        }
    }
}
