/*
 * Job logging: add entries, export or reset the log file, and clean up.
 */
namespace QUARORIO.CPTypes.System
{
    public interface ICPLoggerTool
    {
        void AddJobLogEntry(ILogJobInfo logJobInfo);
        void Cleanup();
        void ExportLogFile();
        void ResetLogFile();
    }
}
