using System.Globalization;
using System.Threading;
using QUARORIO.CPTypes;

namespace Interop.ChooseLngLib
{
    /// <summary>
    /// Language chooser of the main program: makes the language chosen at setup (registry value
    /// read by LanguageUtil) the user interface language of the whole process, before the first
    /// window is shown.
    /// </summary>
    public class ChooseLanguageClass
    {
        /// <summary>
        /// Sets the calling thread's UI culture to the registry language and makes it the default
        /// for threads started later.
        /// </summary>
        public void SetNewLanguage()
        {
            LanguageUtil.SetThreadLanguage();
            CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        }
    }
}
