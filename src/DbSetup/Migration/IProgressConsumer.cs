/*
 * Receives migration progress: status text, a title, a step position against a maximum, single
 * increments and a stop signal.
 */
namespace DbSetup.Migration
{
    public interface IProgressConsumer
    {
        void SetStatus(string status);
        void SetProgress(int step);
        void SetMaximum(int num);
        void SetTitle(string title);
        void DoProgress();
        void Stop();
    }
}
