/*
 * Start and Stop calls plus two boolean queries on the current state of jobs.
 */
namespace QUARORIO.CP.Tools
{
    public interface IJobStateObserver
    {
        void Start();
        void Stop();
        bool AreJobsPrinting();
        bool AreJobsInNormalizerOrMonzaPreprocessing();
    }
}
