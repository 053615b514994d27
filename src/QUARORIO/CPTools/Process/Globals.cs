/*
 * Holds package-wide debug globals: a flag that defaults to false and a trace switch named
 * "General" whose level comes from configuration.
 */
using System.Diagnostics;

namespace QUARORIO.CPTools.Process
{
    internal static class Globals
    {
        internal static bool ADEFINE = false;

        #region Switches used in Debuggin and Logging



        internal static TraceSwitch GeneralTraceSwitch = new TraceSwitch("General", "Whole Package");
        #endregion;

    }
}
