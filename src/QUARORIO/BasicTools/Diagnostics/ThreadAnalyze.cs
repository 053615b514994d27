/*
 * Returns two fixed thread-name strings through static getters, keeping each name in one field so
 * every caller gets the identical text.
 */
namespace QUARORIO.BasicTools.Diagnostics
{
    /// <summary>
    /// Provides the names of the calibration wizard GUI threads.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ThreadAnalyze
    {
        private static string _autoCaliWizardThreadName = "Auto CaliWizard GUI Thread";

        private static string _caliWizardThreadName = "CaliWizard GUI Thread";
        public static string GetAutoCaliWizardThreadName()
        {
            return _autoCaliWizardThreadName;
        }
        public static string GetCaliWizardThreadName()
        {
            return _caliWizardThreadName;
        }
    }
}
