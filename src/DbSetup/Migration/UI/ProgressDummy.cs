using System;

namespace DbSetup.Migration.UI
{
    /// <summary>
    /// Progress consumer without a window (console runs, services): status and title texts go to
    /// the console; the step counters are kept so that DoProgress can report "step of maximum".
    /// </summary>
    public class ProgressDummy : IProgressConsumer
    {
        private int _step;
        private int _maximum;

        public void SetStatus(string status) => Console.WriteLine(status);

        public void SetProgress(int step) => _step = step;

        public void SetMaximum(int num) => _maximum = num;

        public void SetTitle(string title) => Console.WriteLine(title);

        public void DoProgress()
        {
            _step++;
            if (_maximum > 0) Console.Write("\r{0} / {1}", Math.Min(_step, _maximum), _maximum);
        }

        public void Stop()
        {
            if (_maximum > 0) Console.WriteLine();
        }
    }
}
