/*
 * Exposes a trace switch whose level is reloaded from the "CacheStructure" logging setting on
 * every read of GeneralTraceSwitch.
 */
using BasicTools.Logging;
using System.Diagnostics;

namespace QUARORIO.Caching.Globals
{
    static internal class CacheGlobal
    {
        #region Trace switcher to Merge With Config File
        static private TraceSwitch _generalTraceSwitch = new TraceSwitch("General", "Whole Package");

        internal static TraceSwitch GeneralTraceSwitch
        {
            get 
            {
                // Reassigned on each get, so a changed configured level applies from the next
                // access onward.
                _generalTraceSwitch.Level = Logging.GetTraceLevel("CacheStructure");
                return CacheGlobal._generalTraceSwitch; 
            }
        }

        #endregion
    }
}
