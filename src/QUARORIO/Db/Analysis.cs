/*
 * Keeps one process-wide TraceLevel value in a static field that any code can read or overwrite
 * through GeneralTraceSwitch.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using QUARORIO.Db.Utilities;

namespace QUARORIO.Db
{
    public static class Analysis
    {
        #region Fields
        /// <summary>
        /// Defaults to TraceLevel.Off, the enum's zero value.
        /// </summary>
        private static TraceLevel _generalTraceSwitch;
        #endregion

        #region Static Build
        static Analysis()
        {
        }
        #endregion

        public static TraceLevel GeneralTraceSwitch
        {
            get
            {
                return _generalTraceSwitch;
            }
            set
            {
                _generalTraceSwitch = value;
            }
        }
    }
}
