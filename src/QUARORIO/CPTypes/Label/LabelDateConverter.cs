/*
 * Reparses a date string with the invariant culture and writes it back in the short date pattern
 * of a new thread's culture. ConvertDate(string) stores the input in a field and runs the private
 * ConvertDate on a worker thread. It waits for that thread, then pumps Windows Forms messages
 * until the worker's done flag is set, and returns the stored result.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Label
{
    /// <summary>
    /// Class use for converting dates using culture info object. Idea was taken from LabelEditor project.
    /// </summary>
    public class LabelDateConverter
    {
        private bool _converterThreadTerminated;
        private Thread _converterThread;
        private string _convertedDate;
        private string _dateToConvertString;

        public LabelDateConverter()
        {
            _converterThreadTerminated = false;
        }

        public string ConvertDate(string date)
        {
            _dateToConvertString = date;
            _converterThread = new Thread(() => ConvertDate()); //To avoid compilator errors related to culture info
            _converterThread.Start();
            _converterThread.Join();
            // Cleared only after Join, because the worker reads _converterThread.CurrentCulture;
            // clearing it earlier could make that read fail.
            _converterThread = null;
            while (!_converterThreadTerminated)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return _convertedDate;
        }

        private void ConvertDate()
        {
            CultureInfo MSDynamicsCulture = CultureInfo.InvariantCulture;
            // The input must be text the invariant culture can parse; otherwise Parse throws on
            // the worker thread, where ConvertDate does not catch it.
            var convertedDate = global::System.DateTime.Parse(_dateToConvertString, MSDynamicsCulture.DateTimeFormat);
            _convertedDate = convertedDate.ToString(_converterThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
            _converterThreadTerminated = true;
        }
    }
}
