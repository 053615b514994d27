/*
 * Returns a new JobTreeAccessor on every call, seen only through IJobTreeAccessor.
 */
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching.Managers
{
    public class JobTreeAccessorFactory
    {
        public static IJobTreeAccessor CreateJobTreeAccessor()
        {
            return new JobTreeAccessor();
        }
    }
}
