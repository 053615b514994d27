/*
 * Hands out one shared JobProtocoler through double-checked locking; the factory argument is used
 * only on the first call and ignored afterwards.
 */
namespace QUARORIO.JobProtocol
{
    public class JobProtocolerFactory
    {
        private static readonly object s_lock = new object();
        private static JobProtocoler s_instance = null;

        public static IJobProtocolIntern GetJobProtocoler(QUARORIO.Db.DbAccessFactory factory)
        {
            if (s_instance == null)
            {
                lock (s_lock)
                {
                    if (s_instance == null)
                    {
                        s_instance = new JobProtocoler(factory);
                    }
                }
            }
            return s_instance;
        }
    }
}
